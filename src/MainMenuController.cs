using UnityEngine;

/// <summary>
/// The game's main menu, as far as AdsManager uses it: the player's currency, kept in PlayerPrefs,
/// and the store panel.
/// </summary>
public class MainMenuController : MonoBehaviour {
    public GameObject storePanel;

    public void addCurrency(int amount)
    {
        PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency", 0) + amount);
    }

    public void backFromStore()
    {
        storePanel.SetActive(false);
    }
}
