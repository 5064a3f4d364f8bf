using UnityEngine;

/// <summary>
/// The back button of the shooting game's menu. The menu records where it is in backState, and a
/// press raises the event that returns from that state.
/// </summary>
public class BackButtonHelper : MonoBehaviour
{
    public delegate void BackAction();

    public static BackButtonHelper _Instance;

    public event BackAction openWeaponsMenu;
    public event BackAction openMainMenuByWeaponMenu;
    public event BackAction openMainMenuByStore;
    public event BackAction openSkinMenu;
    public event BackAction openModeMenu;
    public event BackAction openLevelMenu;

    public string backState;

    void Awake()
    {
        _Instance = this;
    }

    public void BackButtonPressd()
    {
        switch (backState)
        {
            case "MAINMENU_BY_WEPONMENU":
                openMainMenuByWeaponMenu?.Invoke();
                break;
            case "MAINMENU_BY_STORE":
                openMainMenuByStore?.Invoke();
                break;
            case "WEPONMENU":
                openWeaponsMenu?.Invoke();
                break;
            case "MODEMENU":
                openModeMenu?.Invoke();
                break;
        }
    }
}
