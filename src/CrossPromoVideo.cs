/*
 * Plays one cross-promotion video ad on a RawImage after SetMetaData supplies a MetaData. That
 * MetaData's icon and post-ad screen fields are read as local file paths, and its videoURL goes
 * straight to the VideoPlayer. Play waits for the metadata, loads both images, then prepares and
 * starts the video. Update then drives the progress bar, the skip countdown and the sliding footer
 * on each frame. A first tap on the video slides the footer in; a second tap, or the download
 * button, opens the promoted link, and Close frees the images and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Video;
using TelreVel;

public class CrossPromoVideo : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public RectTransform Footer;
    public Image gameIcon;
    public Text gameName;
    public Button download;
    public Image fillBar;
    public Button closeButton;
    public Image skipFiller;
    /// <summary>
    /// Seconds from the start of playback until the close button becomes interactable; also the
    /// divisor of the skip countdown fill.
    /// </summary>
    public int skippableTime = 5;
    private RawImage rawImage;
    public MetaData metaData;
    string _FileLocation;
    public bool isMetaAvailable = false;
    float startTime;

    /// <summary>
    /// The footer slides between these two anchored positions, 128 units apart, so at speed 300
    /// units per second a full slide takes about 0.43 seconds.
    /// </summary>
    Vector2 footerOpenPosition = new Vector2(0, 64);
    Vector2 footerClosedPosition = new Vector2(0, -64);
    float speed = 300;
    /// <summary>
    /// Seconds the footer stays open after a tap before it slides back out.
    /// </summary>
    float stayTime = 5;
    Sprite postAdScreenSprite;

    void Awake()
    {
        rawImage = GetComponent<RawImage>();
        rawImage.GetComponent<Button>().onClick.AddListener(() => { Click(); });
        download.onClick.AddListener(() => { Hit(); });
        closeButton.onClick.AddListener(() => { Close(); });
        _FileLocation = Application.persistentDataPath + "/Gads";
        // Each instantiation counts as one impression, even if metadata never arrives.
        PlayerPrefs.SetInt("G_Impression", (PlayerPrefs.GetInt("G_Impression", 0) + 1));
        Reset();
    }
    void Reset()
    {
        metaData = null;
        isMetaAvailable = false;
    }
    public void SetMetaData(MetaData meta)
    {
        // Only the first MetaData is kept and later calls are ignored, so the ad cannot change
        // once it is set.
        if (!isMetaAvailable)
        {
            metaData = meta;
            // skippable is a string compared exactly with "False"; any other value, including
            // "false", leaves the close button visible.
            if (metaData.skippable == "False")
            {
                closeButton.gameObject.SetActive(false);
            }
            print(meta.name);
            videoPlayer = GetComponent<VideoPlayer>();

            isMetaAvailable = true;
            print("setting meta data");
        }
        else
        {
            print("already set meta data");
        }
    }
    void Start()
    {

        StartCoroutine(Play());

    }
    IEnumerator Play()
    {
        // Polls every 0.1 seconds until SetMetaData has run; if it never runs, the coroutine keeps
        // waiting.
        while (!isMetaAvailable)
        {
            print("isMetaAvailable false");
            yield return new WaitForSeconds(0.1f);
        }
        // With an empty videoURL nothing is loaded, and Update returns at once for this ad.
        if (string.IsNullOrEmpty(metaData.videoURL) == false)
        {
            // Kept disabled here and enabled by Update once skippableTime seconds of playback have
            // passed.
            closeButton.interactable = false;
            gameName.text = metaData.name;
            byte[] bytes = File.ReadAllBytes(metaData.icon);
            // LoadImage resizes the texture to the decoded image, so 512x512 and 512x320 are only
            // the initial sizes.
            Texture2D tex = new Texture2D(512, 512, TextureFormat.ARGB32, false);
            tex.LoadImage(bytes);
            Sprite sp = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            gameIcon.overrideSprite = sp;

            bytes = File.ReadAllBytes(metaData.postAdScreen);
            tex = new Texture2D(512, 320, TextureFormat.ARGB32, false);
            tex.LoadImage(bytes);
            postAdScreenSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            videoPlayer.url = metaData.videoURL;
            WaitForSeconds wait = new WaitForSeconds(1f);
            videoPlayer.Prepare();
            // Prepare runs asynchronously, and since readiness is checked once a second, playback
            // can start up to a second after the video is ready.
            while (!videoPlayer.isPrepared)
            {
                yield return wait;
            }
            // The skip countdown is timed from here, not from when the object was created.
            startTime = Time.time;
            rawImage.texture = videoPlayer.texture;
            videoPlayer.Play();
        }
    }
    float progress;
    bool end;
    bool showFooter;
    float footerOpeningTime;

    void Update()
    {
        if (metaData == null || string.IsNullOrEmpty(metaData.videoURL))
        {
            return;
        }
        if (videoPlayer.isPrepared && videoPlayer.isPlaying)
        {
            // frame is an index, so the last frame (frameCount - 1) gives exactly 1, which later
            // swaps in the post-ad screenshot. If frameCount is 0, the division gives infinity.
            progress = (float)(videoPlayer.frame + 1) / (float)videoPlayer.frameCount;
            fillBar.fillAmount = progress;
            // Example: with skippableTime 5, at 2.5 seconds the filler is 2.5 / 5 = 0.5 full, and
            // after 5 seconds the close button turns interactable.
            if (Time.time - startTime > skippableTime)
            {
                closeButton.interactable = true;
            }
            else
            {
                skipFiller.fillAmount = (Time.time - startTime) / skippableTime;
            }
            if (showFooter)
            {
                // The footer moves open for stayTime seconds after the tap; then showFooter clears
                // and the next branch slides it back down.
                if (Time.time < footerOpeningTime + stayTime)
                {
                    Footer.anchoredPosition = Vector2.MoveTowards(Footer.anchoredPosition, footerOpenPosition, Time.deltaTime * speed);
                }
                else
                {
                    showFooter = false;
                }
            }
            else if (!showFooter && Footer.anchoredPosition != footerClosedPosition)
            {
                Footer.anchoredPosition = Vector2.MoveTowards(Footer.anchoredPosition, footerClosedPosition, Time.deltaTime * speed);
            }
        }
        else if (Footer.anchoredPosition != footerOpenPosition)
        {
            Footer.anchoredPosition = Vector2.MoveTowards(Footer.anchoredPosition, footerOpenPosition, Time.deltaTime * speed);
        }
        // progress keeps its last value after playback stops, so once the last frame was reached
        // the post-ad screen replaces the video and Escape closes the ad.
        if (progress == 1)
        {
            if (postAdScreenSprite)
            {
                rawImage.texture = postAdScreenSprite.texture;
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Close();
            }
        }
    }

    private void Click()
    {
        if (!showFooter)
        {
            showFooter = true;
            footerOpeningTime = Time.time;
        }
        else
        {
            Hit();
        }

    }

    private void Hit()
    {
        // With an empty link nothing opens and no click is counted.
        if (!string.IsNullOrEmpty(metaData.link))
        {
            Application.OpenURL(metaData.link);
            PlayerPrefs.SetInt("G_Clicks", (PlayerPrefs.GetInt("G_Clicks", 0) + 1));
        }
    }
    private void Close()
    {
        // The icon and post-ad textures and sprites were made in Play, so they go with the promo.
        if (postAdScreenSprite)
        {
            Destroy(gameIcon.overrideSprite.texture);
            Destroy(gameIcon.overrideSprite);
            Destroy(postAdScreenSprite.texture);
            Destroy(postAdScreenSprite);
        }
        Destroy(gameObject);
    }
}
