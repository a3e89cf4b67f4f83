/*
 * Keeps a cached list of cross-promoted games and prepares one random game for a CrossPromoVideo.
 * CacheMetaData compares the server's update time with the one saved in PlayerPrefs. If the two
 * match and a JSON cache file exists, the list is read from disk; otherwise it is fetched from
 * moreGamesURL and written to that file. Request then runs Requesting, which downloads the chosen
 * game's icon, post-ad screenshot and video into the Gads folder unless they are already there,
 * and fills availableMeta with the local paths. hasAvailable tells callers when that game is ready
 * to show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using TelreVel;
using SimpleJSON;

[System.Serializable]
public class CrossPromoMetaData
{
    public List<string> name;
    public List<string> icon;
    public List<string> postAdScreen;
    public List<string> videoURL;
    public List<string> link;
    public List<string> skippable;
}

public class CrossPromotion : MonoBehaviour
{
    Server server = new Server();
    public MetaData availableMeta;
    string CheckChangesAPI;
    public CrossPromoMetaData crossPromoMetaData;
    ServerManager serverManager;
    /// <summary>
    /// True only when name, link and videoURL are all set. Requesting starts from an empty MetaData
    /// and sets videoURL only once the video file exists, so this stays false while downloads run
    /// and after a failed video download.
    /// </summary>
    public bool hasAvailable
    {
        get
        {
            if (string.IsNullOrEmpty(availableMeta.name) || string.IsNullOrEmpty(availableMeta.link) || string.IsNullOrEmpty(availableMeta.videoURL))
            {
                return false;
            }
            return true;
        }

    }


    private void Awake()
    {
        serverManager = GetComponent<ServerManager>();
        _FileLocation = Application.persistentDataPath + "/Gads";
        _FileName = "CrossPromotion";
        // The same Gads folder that CrossPromoVideo uses; it must exist before any cache file is
        // written.
        if (!System.IO.Directory.Exists(_FileLocation))
        {
            DirectoryInfo info = System.IO.Directory.CreateDirectory(_FileLocation);
            print("FullName : " + info.FullName);
        }
    }
    void Start()
    {
        // Relies on serverManager having been found in Awake.
        CheckChangesAPI = server.GetCheckChangesAPI(serverManager.accountKey, serverManager.isTestMode);
        StartCoroutine(CacheMetaData());
    }
    string _FileLocation;
    string _FileName;
    string filePath;
    bool updateMetaData;
    string moreGameUpdatedTime;
    public IEnumerator CacheMetaData()
    {
        WWW checkChangesAPIResult = new WWW(CheckChangesAPI);
        yield return checkChangesAPIResult;
        // An empty response skips the comparison, so updateMetaData stays false and an existing
        // cache file is used.
        if (!string.IsNullOrEmpty(checkChangesAPIResult.text))
        {
            var checkChangesAPIResultParsed = JSON.Parse(checkChangesAPIResult.text);
            moreGameUpdatedTime = checkChangesAPIResultParsed["UserApp"]["MoreGameUpdatedTime"];
            // Any stored value that differs, including the "00:00" default on a first run,
            // triggers a fresh fetch.
            if (moreGameUpdatedTime != PlayerPrefs.GetString("MoreGameUpdatedTime", "00:00"))
            {
                // The new time is stored only once the fetched list is cached, so a failed fetch is
                // retried on the next launch.
                updateMetaData = true;
            }
        }
        filePath = _FileLocation + "//" + _FileName + ".json";
        if (!updateMetaData && File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            crossPromoMetaData = JsonUtility.FromJson<CrossPromoMetaData>(dataAsJson);
            if (AdsManager.Instance.isDebug)
                Debug.Log("<color=green>CrossPromoMeta locally loaded</color>");
        }
        else
        {
            WWW w = new WWW(serverManager.moreGamesURL);
            yield return w;
            JSONNode moreGamesJson = JSON.Parse(w.text);
            if (!string.IsNullOrEmpty(w.text))
            {


                // A single entry is read as Video_1. Otherwise entries are read as Video_1 to
                // Video_N, where N is the child count, so the server keys must be numbered from 1
                // without gaps. Values are appended to whatever the lists already hold.
                if (moreGamesJson["MoreGameLink"]["CrossPromo"].Count == 1)
                {
                    crossPromoMetaData.name.Add(moreGamesJson["MoreGameLink"]["CrossPromo"]["Video_1"]["GameName"].Value);
                    crossPromoMetaData.icon.Add(moreGamesJson["MoreGameLink"]["CrossPromo"]["Video_1"]["Icon"].Value);
                    crossPromoMetaData.postAdScreen.Add(moreGamesJson["MoreGameLink"]["CrossPromo"]["Video_1"]["ScreenShot"].Value);
                    crossPromoMetaData.videoURL.Add(moreGamesJson["MoreGameLink"]["CrossPromo"]["Video_1"]["Url"].Value);
                    crossPromoMetaData.link.Add(moreGamesJson["MoreGameLink"]["CrossPromo"]["Video_1"]["Link"].Value);
                    crossPromoMetaData.skippable.Add(moreGamesJson["MoreGameLink"]["CrossPromo"]["Video_1"]["Skippable"].Value);
                }
                else
                {
                    var current = moreGamesJson["MoreGameLink"]["CrossPromo"];
                    for (int i = 0; i < moreGamesJson["MoreGameLink"]["CrossPromo"].Count; i++)
                    {
                        crossPromoMetaData.name.Add(current["Video_" + (i + 1)]["GameName"].Value);
                        crossPromoMetaData.icon.Add(current["Video_" + (i + 1)]["Icon"].Value);
                        crossPromoMetaData.postAdScreen.Add(current["Video_" + (i + 1)]["ScreenShot"].Value);
                        crossPromoMetaData.videoURL.Add(current["Video_" + (i + 1)]["Url"].Value);
                        crossPromoMetaData.link.Add(current["Video_" + (i + 1)]["Link"].Value);
                        crossPromoMetaData.skippable.Add(current["Video_" + (i + 1)]["Skippable"].Value);
                    }
                }

                filePath = _FileLocation + "/" + _FileName + ".json";
                // The whole list, including anything it held before this fetch, is written as the
                // cache file.
                string dataAsJson = JsonUtility.ToJson(crossPromoMetaData);
                File.WriteAllText(filePath, dataAsJson);
                if (updateMetaData) PlayerPrefs.SetString("MoreGameUpdatedTime", moreGameUpdatedTime);

                Debug.Log("<color=yellow>Cross Promo updated from server</color>");
            }
            else
            {

                Debug.Log("<color=red>Cross Promo can't be read from server: " + w.error + "</color>");
            }
        }
        // Runs after every path, including a failed fetch; Request itself skips a null or empty
        // list.
        Request();
    }
    IEnumerator Requesting()
    {
        // A new MetaData each time, so the one handed to a playing CrossPromoVideo is not changed under it.
        availableMeta = new MetaData();
        // The integer Range excludes its upper bound, so with 3 games the index is 0, 1 or 2.
        int randomIndex = UnityEngine.Random.Range(0, crossPromoMetaData.name.Count);
        // Only the part after the last directory separator is kept. For a game named "Foo" the
        // cache files are FooIcon.png, FooPostAd.png and FooVideo.mp4, so games with the same name
        // share files.
        string cacheName = Path.GetFileName(crossPromoMetaData.name[randomIndex]);

        string IconPath = _FileLocation + "/" + cacheName + "Icon.png";
        if (File.Exists(IconPath))
        {
            availableMeta.icon = IconPath;
        }
        else
        {

            WWW iconResponse = new WWW(crossPromoMetaData.icon[randomIndex]);
            yield return iconResponse;
            // The path is set whether or not a file was written; a missing file makes the next
            // Requesting for this game try the download again.
            if (string.IsNullOrEmpty(iconResponse.error) && iconResponse.bytesDownloaded > 0)
            {
                File.WriteAllBytes(IconPath, iconResponse.bytes);
            }
            availableMeta.icon = IconPath;
        }

        string postAdScreenPath = _FileLocation + "/" + cacheName + "PostAd.png";
        if (File.Exists(postAdScreenPath))
        {
            availableMeta.postAdScreen = postAdScreenPath;
        }
        else
        {
            WWW postAdScreenResponse = new WWW(crossPromoMetaData.postAdScreen[randomIndex]);
            yield return postAdScreenResponse;
            if (string.IsNullOrEmpty(postAdScreenResponse.error) && postAdScreenResponse.bytesDownloaded > 0)
            {
                File.WriteAllBytes(postAdScreenPath, postAdScreenResponse.bytes);
            }
            availableMeta.postAdScreen = postAdScreenPath;
        }

        string videoPath = _FileLocation + "/" + cacheName + "Video.mp4";
        if (File.Exists(videoPath))
        {
            availableMeta.videoURL = videoPath;
        }
        else
        {
            WWW videoResponse = new WWW(crossPromoMetaData.videoURL[randomIndex]);
            yield return videoResponse;
            // Unlike the images, videoURL is set only when the file was saved, which is what keeps
            // hasAvailable false after a failed download.
            if (string.IsNullOrEmpty(videoResponse.error) && videoResponse.bytesDownloaded > 0)
            {
                File.WriteAllBytes(videoPath, videoResponse.bytes);
                availableMeta.videoURL = videoPath;
            }
            else
            {
                print("video cant be saved");
            }
        }
        // Set after all downloads have finished, since the yields above let other code read
        // availableMeta while this coroutine runs.
        availableMeta.name = crossPromoMetaData.name[randomIndex];
        availableMeta.link = crossPromoMetaData.link[randomIndex];
        availableMeta.skippable = crossPromoMetaData.skippable[randomIndex];
    }

    internal void Request()
    {
        // The list is checked for null before its Count is read.
        if (crossPromoMetaData.name != null)
        {
            if (crossPromoMetaData.name.Count > 0)
            {
                StartCoroutine(Requesting());
            }
        }
    }
}

[System.Serializable]
public class MetaData
{
    public string name;
    public string link;
    public string icon;
    public string postAdScreen;
    public string videoURL;
    public string skippable;
}
