/*
 * Holds the checkpoint groups and activates the one for the stored level ID in Checkpoint or
 * Parking mode; other modes activate none. CheckPointSR children reach this component through
 * their root and set isAllCheckPTchecked when the last one is passed.
 */
using UnityEngine;

public class CheckPointManger : MonoBehaviour
{
    public GameObject[] checkpoints;
    public RCC_CarControllerV3 playrcar;
    public GameObject checkPointBG;
    public bool isAllCheckPTchecked;
    // Use this for initialization
    void Start()
    {
        playrcar = FindObjectOfType<RCC_CarControllerV3>();

        if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Checkpoint)
        {
            checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].SetActive(true);            
        }
        else if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Parking)
        {
            checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {


    }
}
