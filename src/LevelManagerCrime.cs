using UnityEngine;

/// <summary>
/// Level manager of the drive scene. The play mode comes from the "Mode" the menus save: 1 Arrival,
/// 2 Checkpoint, 3 Parking, 4 FreeMode.
/// </summary>
public class LevelManagerCrime : MonoBehaviour
{
    public enum PlayMode
    {
        FreeMode,
        Arivial,
        Checkpoint,
        Parking
    }

    public static LevelManagerCrime StaticInstance;
    /// <summary>
    /// Set when the player leaves a level through the play menu; MainMenu reads and clears it.
    /// </summary>
    public static bool isFromPlayMenu;

    public PlayMode playmode;
    public bool isLevelComplete;
    /// <summary>
    /// True once the level has started; the race timer waits for it.
    /// </summary>
    public bool isReadytoGo;
    public FinishLineSR finishlineObj;

    void Awake()
    {
        StaticInstance = this;
        switch (PlayerPrefs.GetInt("Mode"))
        {
            case 2:
                playmode = PlayMode.Checkpoint;
                break;
            case 3:
                playmode = PlayMode.Parking;
                break;
            case 4:
                playmode = PlayMode.FreeMode;
                break;
            default:
                playmode = PlayMode.Arivial;
                break;
        }
    }

    void Start()
    {
        isReadytoGo = true;
    }
}
