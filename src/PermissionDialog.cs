/*
 * The callbacks read the object's name only when a button is clicked, so SetDetails has to run
 * before the dialog is shown, and a name that matches neither case only closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A permission popup. As in DialogBox, the buttons switch on gameObject.name, which SetDetails sets
/// to "STORAGE_PERMISSION" or "IPAddress". Either button closes the dialog.
/// </summary>
public class PermissionDialog : MonoBehaviour {
    public Text headingText;
    public Text messageText;
    public Button positiveButton;
    public Button negativeButton;

    void Start()
    {
        // The listeners are added in Start, once the dialog is active, not when the dialog object
        // is built.
        positiveButton.onClick.AddListener(() => { PositiveButtonCallBack(); });
        negativeButton.onClick.AddListener(() => { NegativeButtonCallBack(); });
    }

    public void SetDetails(string popUpName, string heading, string message)
    {
        gameObject.name = popUpName;
        headingText.text = heading;
        messageText.text = message;
    }

    void PositiveButtonCallBack()
    {
        switch (gameObject.name)
        {
            case "STORAGE_PERMISSION":
                AndroidPermissionsManager.RequestPermission(new string[] { "android.permission.WRITE_EXTERNAL_STORAGE" });
                break;
            case "IPAddress":
                // The check treats a missing or destroyed AdsManager as false, so the permission
                // result is then dropped.
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.IPPermissionResult(true);
                }
                break;
        }
        Destroy(gameObject);
    }

    void NegativeButtonCallBack()
    {
        switch (gameObject.name)
        {
            case "STORAGE_PERMISSION":
                if (AdsManager.Instance)
                {
                    // Refusing the storage permission leads to the remove-ads popup instead of a
                    // request.
                    AdsManager.Instance.ShowRemoveAdsPopUp();
                }
                break;
            case "IPAddress":
                if (AdsManager.Instance)
                {
                    AdsManager.Instance.IPPermissionResult(false);
                }
                break;
        }
        Destroy(gameObject);
    }
}
