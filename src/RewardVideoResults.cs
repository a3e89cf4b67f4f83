/// <summary>
/// How a rewarded video ended, as AdsManager reports it through OnRewardedVideoCallBack.
/// </summary>
public enum RewardVideoResults
{
    Completed,
    Skipped,
    Failed
}

/// <summary>
/// The kind of reward the game grants for a rewarded video. The game names its own values.
/// </summary>
public enum RewardType
{
}
