// The engine's part of the game's first scene: the canvas, the prefabs that AdsManager instantiates,
// the main menu and the ads GameObject with its inspector values, built as a scene would hold them.
// The example and the tests both build their scene here.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class GameScene
{
    /// <summary>
    /// Root of the visible UI: the main menu hangs under it, and AdsManager receives it as
    /// CanvasObj.
    /// </summary>
    public GameObject canvas;
    /// <summary>
    /// Holds AdsManager, ServerManager and CrossPromotion, in that order; callers fetch those
    /// components from it, as the example does for CrossPromotion.
    /// </summary>
    public GameObject ads;
    public MainMenuController mainMenu;

    /// <summary>
    /// Builds the scene and activates the ads GameObject, which wakes AdsManager, ServerManager and
    /// CrossPromotion; inspector, when given, changes AdsManager's inspector values before that.
    /// </summary>
    public static GameScene Build(string accountKey, Action<AdsManager> inspector = null)
    {
        GameScene scene = new GameScene();
        scene.canvas = new GameObject("Canvas", typeof(RectTransform));
        // Prefabs are assets, not scene objects: kept under an inactive root, they never wake.
        GameObject prefabs = new GameObject("Prefabs");
        // It is switched off before anything is parented under it, so AddComponent on its children
        // finds them inactive and runs no Awake; a copy made by Instantiate gets no parent and
        // keeps the child's own active flag, so that copy wakes instead.
        prefabs.SetActive(false);

        GameObject menu = UI("MainMenu", scene.canvas);
        scene.mainMenu = menu.AddComponent<MainMenuController>();
        // The store panel starts active inside the menu; MainMenuController.backFromStore hides
        // it.
        scene.mainMenu.storePanel = UI("Store", menu);

        GameObject loading = UI("Loading", prefabs);
        Label("Text", loading, "Loading...");
        loading.AddComponent<Loading>();

        scene.ads = new GameObject("AdsManager");
        // Deactivated before its components are added, so none of AdsManager, ServerManager or
        // CrossPromotion gets Awake while the fields below are still unset.
        scene.ads.SetActive(false);
        AdsManager adsManager = scene.ads.AddComponent<AdsManager>();
        ServerManager serverManager = scene.ads.AddComponent<ServerManager>();
        scene.ads.AddComponent<CrossPromotion>();

        adsManager.CanvasObj = scene.canvas;
        adsManager.DialogBox = Dialog("DialogBox", prefabs, "", "");
        adsManager.consentDialog = Dialog("ConsentDialog", prefabs, "Your Consent", "May we show you personalised ads?");
        adsManager.Loading = loading;
        adsManager.crossPromotionVideo = PromoVideo(prefabs);
        adsManager.customAdDialog = CustomAdDialog(prefabs);
        adsManager.permissionDialog = Permission(prefabs);
        adsManager.mainMenuObj = scene.mainMenu;
        adsManager.privacyPolicyLink = " https://www.example.com/privacy-policy ";
        adsManager.skus = new string[] { "remove_ads" };
        adsManager.admobRewardBasedVideoAdId = "admob-rewarded-demo";
        serverManager.accountKey = accountKey;
        // Runs after the values above so it can override any of them, and before activation so
        // Awake already sees its changes.
        if (inspector != null) inspector(adsManager);

        // The switch from inactive to active wakes the three components in the order they were
        // added, each with Awake then OnEnable; their Start waits for the first Engine.Frame.
        scene.ads.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Creates an object with a RectTransform and parents it under parent; placed under the
    /// inactive prefabs root, it turns inactive as it is parented.
    /// </summary>
    static GameObject UI(string name, GameObject parent)
    {
        GameObject ui = new GameObject(name, typeof(RectTransform));
        ui.transform.SetParent(parent.transform, false);
        return ui;
    }

    /// <summary>
    /// The component is added only after parenting, so it is awoken only when the whole parent
    /// chain is active.
    /// </summary>
    static T UI<T>(string name, GameObject parent) where T : Component
    {
        return UI(name, parent).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = UI<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The Button sits on its own object, with a child Text named Label carrying the caption.
    /// </summary>
    static Button LabelledButton(string name, GameObject parent, string label)
    {
        Button button = UI<Button>(name, parent);
        Label("Label", button.gameObject, label);
        return button;
    }

    /// <summary>
    /// Builds a dialog prefab with its text, image and button references filled in; heading and
    /// instruction are the starting texts, and an empty string leaves them blank.
    /// </summary>
    static DialogBox Dialog(string name, GameObject prefabs, string heading, string instruction)
    {
        GameObject root = UI(name, prefabs);
        DialogBox dialog = root.AddComponent<DialogBox>();
        dialog.headingText = Label("Heading", root, heading);
        dialog.instructionText = Label("Instruction", root, instruction);
        dialog.displayImage = UI<Image>("Image", root);
        dialog.positiveButton = LabelledButton("Yes", root, "Yes");
        dialog.negativeButton = LabelledButton("No", root, "No");
        dialog.bottomLineText = Label("BottomLine", root, "");
        return dialog;
    }

    static CrossPromoVideo PromoVideo(GameObject prefabs)
    {
        GameObject root = UI("CrossPromoVideo", prefabs);
        root.AddComponent<RawImage>();
        root.AddComponent<Button>();
        root.AddComponent<VideoPlayer>();
        CrossPromoVideo video = root.AddComponent<CrossPromoVideo>();
        GameObject footer = UI("Footer", root);
        // The cast holds because UI always creates a RectTransform.
        video.Footer = (RectTransform)footer.transform;
        video.Footer.anchoredPosition = new Vector2(0, -64);
        video.gameIcon = UI<Image>("Icon", footer);
        video.gameName = Label("Name", footer, "");
        video.download = LabelledButton("Download", footer, "Download");
        video.fillBar = UI<Image>("FillBar", root);
        video.closeButton = LabelledButton("Close", root, "X");
        // The skip filler is a child of the close button, so it is copied and moved along with it.
        video.skipFiller = UI<Image>("SkipFiller", video.closeButton.gameObject);
        return video;
    }

    static CustomAd CustomAdDialog(GameObject prefabs)
    {
        GameObject root = UI("CustomAd", prefabs);
        CustomAd ad = root.AddComponent<CustomAd>();
        ad.adImage = UI<Image>("Ad", root);
        // The Button shares the image's object, so the whole ad image is the clickable area.
        ad.adButton = ad.adImage.gameObject.AddComponent<Button>();
        ad.closeButton = LabelledButton("Close", root, "X");
        return ad;
    }

    static PermissionDialog Permission(GameObject prefabs)
    {
        GameObject root = UI("PermissionDialog", prefabs);
        PermissionDialog dialog = root.AddComponent<PermissionDialog>();
        // Heading and message start empty; PermissionDialog.SetDetails fills them.
        dialog.headingText = Label("Heading", root, "");
        dialog.messageText = Label("Message", root, "");
        dialog.positiveButton = LabelledButton("Allow", root, "Allow");
        dialog.negativeButton = LabelledButton("Deny", root, "Deny");
        return dialog;
    }
}
