using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A custom ad. SetCustomAd shows the sprite; clicking the ad opens its link and the close button
/// removes the ad.
/// </summary>
public class CustomAd : MonoBehaviour {
    public Image adImage;
    public Button adButton;
    public Button closeButton;
    string link;

    void Awake()
    {
        adButton.onClick.AddListener(() => { Application.OpenURL(link); });
        closeButton.onClick.AddListener(() => { Destroy(gameObject); });
    }

    public void SetCustomAd(string adLink, Sprite adSprite)
    {
        link = adLink;
        adImage.overrideSprite = adSprite;
    }
}
