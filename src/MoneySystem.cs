/*
 * Keeps the player's money in a static total backed by the PlayerPrefs key "MainMoney", and
 * mirrors it into two labels that are saved in static fields for MoneyAddRemove.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneySystem : MonoBehaviour
{
    public static int MainMoney;
    public Text MainMoneyT1, MainMoneyT2;
    public static Text MainMoneyTS1, MainMoneyTS2;
    // Use this for initialization
    void Start()
    {
        MainMoney = PlayerPrefs.GetInt("MainMoney");
        MainMoneyT1.text = "$" + MainMoney;
        MainMoneyTS1 = MainMoneyT1;
        MainMoneyT2.text = "$" + MainMoney;
        MainMoneyTS2 = MainMoneyT2;
    }

    /// <summary>
    /// Reads the saved total again before adding, so a negative Amount spends money. The labels are
    /// updated only while build index 0 is loaded.
    /// </summary>
    public static void MoneyAddRemove(int Amount)
    {
        MainMoney = PlayerPrefs.GetInt("MainMoney");
        MainMoney += Amount;
        PlayerPrefs.SetInt("MainMoney", MainMoney);
        if (Application.loadedLevel == 0)
        {
            MainMoneyTS1.text = "$" + MainMoney;
            MainMoneyTS2.text = "$" + MainMoney;
        }
    }

}
