/*
 * Shows the player's profile name, picture and coin balance in a shared header. Start reads the
 * balance once, and Update re-reads it every frame, redrawing the text only when the stored amount
 * has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommanPanel : MonoBehaviour
{

    public Text UserNameText;
    public Image UserImage;
    public Text GameMoneyText;
    int GameMoneyValue;




    // Use this for initialization
    void Start()
    {
        GameMoneyValue = PlayerPrefHelper.getGameMoney();
        GameMoneyText.text = makeVisibleMoney(GameMoneyValue);

        UserNameText.text= Check_Achievements._Instance.profileName;
        UserImage.sprite= Check_Achievements._Instance._myImage;

    }

    // Update is called once per frame
    void Update()
    {
        if (GameMoneyValue != PlayerPrefHelper.getGameMoney())
        {
            GameMoneyValue = PlayerPrefHelper.getGameMoney();
            GameMoneyText.text = makeVisibleMoney(GameMoneyValue);
        }
       
    }

    string makeVisibleMoney(int Money)
    {
        char[] GameMoneyArray = Money.ToString().ToCharArray();
        string moneyVisible = string.Empty;
        for (int i = GameMoneyArray.Length - 1; i >= 0; i--)
        {
            moneyVisible = GameMoneyArray[i] + moneyVisible;
            // Counts digits from the right and puts a comma before each full group of three, but
            // never before the leading digit. For example, 1234567 becomes 1,234,567, and 123
            // stays as 123.
            if (((GameMoneyArray.Length - i) % 3 == 0) && i != 0)
            {
                moneyVisible = "," + moneyVisible;
            }
        }
        return moneyVisible;
    }
}
