/*
 * Sets up and runs a reusable pop-up with a heading, an instruction, an optional image, one or two
 * buttons and an optional bottom line. The caller picks one of three SetPopUpDetails overloads,
 * and its popUpName becomes the GameObject's name. The button callbacks later switch on that name
 * to choose an AdsManager call or a PlayerPrefs flag, and then destroy the dialog. Names missing
 * from the switches only close it. When no image is given, every overload hides the image and
 * centres the texts horizontally.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : MonoBehaviour {
    public Text headingText;
    public Text instructionText;
    public Image displayImage;
    public Button positiveButton;
    public Button negativeButton;
    public Text bottomLineText;
    public bool autoDestroy = false;
    public bool hasBottomLine = false;
    // Use this for initialization
    void Start()
    {
        positiveButton.onClick.AddListener(() => { PositiveButtonCallBack(); });
        negativeButton.onClick.AddListener(() => { NegativeButtonCallBack(); });
        // The dialog removes itself two seconds after Start, whether or not a button is pressed.
        if (autoDestroy)
        {
            Destroy(gameObject, 2);
        }
    }
    public void SetPopUpDetails(string popUpName,string heading, string positiveButtonText, string negativeButtonText, string instruction, Sprite image = null, string bottomLine = "")
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        if (image != null)
        {
            displayImage.overrideSprite = image;

            // Sizes the image to the sprite's own pixel size.
            displayImage.SetNativeSize();
        }
        else
        {
            // Without an image, the texts move to x 0 and the buttons to x -150 and 150, each
            // keeping its vertical position.
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);

        }
        instructionText.text = instruction;
        // The bottom line shows only when hasBottomLine is set on the component; otherwise the
        // bottomLine argument is ignored and the text is hidden.
        if (hasBottomLine) bottomLineText.text = bottomLine; else bottomLineText.gameObject.SetActive(false);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
        negativeButton.GetComponentInChildren<Text>().text = negativeButtonText;
    }

    /// <summary>
    /// One-button variant: after the shared image layout, the negative button is hidden and the
    /// positive one moves to x 0, replacing the 150 set when there is no image.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, string instruction, Sprite image)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        instructionText.text = instruction;
        if (image != null)
        {
            displayImage.overrideSprite = image;

            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);

        }
        negativeButton.gameObject.SetActive(false);
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
    }

    /// <summary>
    /// Heading-only variant: like the one-button overload, but the instruction text is hidden too.
    /// </summary>
    public void SetPopUpDetails(string popUpName, string heading, string positiveButtonText, Sprite image)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        
        if (image != null)
        {
            displayImage.overrideSprite = image;

            displayImage.SetNativeSize();
        }
        else
        {
            displayImage.gameObject.SetActive(false);
            instructionText.rectTransform.anchoredPosition = new Vector3(0, instructionText.rectTransform.anchoredPosition.y, 0);
            headingText.rectTransform.anchoredPosition = new Vector3(0, headingText.rectTransform.anchoredPosition.y, 0);
            positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
            negativeButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform>().anchoredPosition.y);

        }
        instructionText.gameObject.SetActive(false);
        negativeButton.gameObject.SetActive(false);
        positiveButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform>().anchoredPosition.y);
        positiveButton.GetComponentInChildren<Text>().text = positiveButtonText;
    }
    void PositiveButtonCallBack()
    {

        // Relies on the exact popUpName passed to SetPopUpDetails; any other name falls through
        // and only closes the dialog.
        switch (gameObject.name)
        {
            case "RateUsPopUp":
                // Opens the store page built from this app's identifier and records that the rate
                // button was pressed.
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                PlayerPrefs.SetString("RateUsClicked", "true");
                break;
            case "RemoveAdsPopUp":
                if (AdsManager.Instance)
                {
                    // Subscribes before starting the purchase so the result reaches
                    // Instance_OnPurchaseSucceedCallBack.
                    AdsManager.Instance.OnItemPurchased += Instance_OnPurchaseSucceedCallBack;
                    AdsManager.Instance.PurchaseProduct("remove_ads");
                }
                break;
            case "AgePopUp":
                if (AdsManager.Instance)
                {
                    // The positive button on the age pop-up refuses consent; its negative button
                    // opens the consent pop-up instead.
                    AdsManager.Instance.SetConsent(false);
                }
                break;
            case "Consent":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.SetConsent(true);
                }
                break;
            case "IPPermission":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.IPPermissionResult(true);
                }
                break;
        }
        // Every positive press ends here, after its case has run.
        Destroy(gameObject);
    }

    void NegativeButtonCallBack()
    {
        switch (gameObject.name)
        {
            case "RateUsPopUp":

                break;
            case "RemoveAdsPopUp":

                break;
            case "AgePopUp":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.ShowConsentPopup();
                }
                break;
            case "Consent":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.SetConsent(false);
                }
                break;
            case "IPPermission":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.IPPermissionResult(false);
                }
                break;
        }
        // Every negative press closes the dialog as well, including on the rate and remove-ads
        // pop-ups, whose cases do nothing.
        Destroy(gameObject);
    }


    void Instance_OnPurchaseSucceedCallBack(bool result, string sku)
    {
        // The RemoveAds flag is set, and the handler unsubscribed, only on a successful
        // "remove_ads" result; any other result leaves it subscribed.
        if (result && sku == "remove_ads")
        {
            PlayerPrefs.SetString("RemoveAds", "true");
            AdsManager.Instance.OnItemPurchased -= Instance_OnPurchaseSucceedCallBack;
        }
    }
}
