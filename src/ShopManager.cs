using UnityEngine;

/// <summary>
/// Keeps the coin total and the bought remote bomb's button on the HUD.
/// </summary>
public class ShopManager : MonoBehaviour {
    public GameObject btnRemoteBomb;
    private static ShopManager mInstance;
    public static ShopManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = GameObject.FindObjectOfType<ShopManager>();
            }
            return mInstance;
        }
    }
    public void AddCoin(int value)
    {
        GameUtil.SaveCoin(PlayerPrefs.GetInt("TotalCoin") + value);
    }
    /// <summary>
    /// The remote bomb is lost when the player dies, so its button is hidden.
    /// </summary>
    public void DeactivateRemoteBomb()
    {
        btnRemoteBomb.SetActive(false);
    }
}
