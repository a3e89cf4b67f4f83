using System.Collections.Generic;

/// <summary>
/// The placement interface AdsManager declares. Nothing calls through it, so it has no members.
/// </summary>
public interface AdsPlacement
{
}

/// <summary>
/// Every placement, in the order of AdsManager's Placement_ indices. ServerManager fills it from the
/// backend and caches it with JsonUtility; AdsManager.GetPlacement reads it.
/// </summary>
[System.Serializable]
public class AllPlacements
{
    public List<Placement> placements;
}

/// <summary>
/// One placement. The two lists are parallel: networkName[i] is picked with weight value[i] of 100.
/// </summary>
[System.Serializable]
public class Placement
{
    public List<string> networkName;
    public List<int> value;
}
