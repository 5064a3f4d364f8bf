/*
 * Shows the stored player name, or a guest greeting when none is saved, along with a profile
 * image. It also refreshes the coin total from PlayerPrefs every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfo : MonoBehaviour
{
    public Image profileIMG;
    public Text HomeusernameTxt;
    public Text TotalScore;
    public Sprite profileSP;
    void Start()
    {
        if (PlayerPrefs.GetString("name") == string.Empty)
        {
            HomeusernameTxt.text = "Welcome Guest";
        }
        else
            HomeusernameTxt.text = PlayerPrefs.GetString("name");
        profileIMG.sprite = profileSP;
    }

    void Update()
    {
        TotalScore.text = PlayerPrefs.GetInt("Tcoins").ToString();
    }
}
