/*
 * Marks one checkpoint as passed when the player drives through it and reveals the next one in its
 * group. Checkpoints are children of the group activated by CheckPointManger, and checkpointNo
 * serves as this checkpoint's child index: child checkpointNo - 1 is its predecessor and child
 * checkpointNo + 1 its successor. Passing the last child sets the manager's isAllCheckPTchecked.
 */
using UnityEngine;

public class CheckPointSR : MonoBehaviour
{
    public int checkpointNo;
    public bool ischecked;
    public CheckPointManger checkptmanager;
    // Use this for initialization
    void Start()
    {
        // The CheckPointManger has to sit on the root of this object's hierarchy.
        checkptmanager = transform.root.GetComponent<CheckPointManger>();

    }
    void OnTriggerEnter(Collider other)
    {

        // Only objects tagged Player or playercollider trigger it; anything else is ignored.
        if (other.tag == "Player" || other.tag == "playercollider")
        {
            // Checkpoint 0 is handled in the else branch and needs no predecessor; later ones
            // count only once the previous child is checked, so they must be passed in order.
            if (checkpointNo > 0)
            {
                //normal checkpoint m0de 

                if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Checkpoint && checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.GetChild(checkpointNo - 1).GetComponent<CheckPointSR>().ischecked)
                {
                    // The sound plays only the first time; re-entering a passed checkpoint repeats
                    // the hiding steps without it.
                    if (!ischecked)
                    {
                        SoundController.Static.playOnCheckPointSound();
                    }
                    ischecked = true;
                    transform.GetComponent<MeshRenderer>().enabled = false;
                    transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;

                    // Hides the HUD entry at checkpointNo + 5 in checkPointBG, so checkpoint 2
                    // hides child 7.
                    if (checkptmanager.checkPointBG.transform.GetChild(checkpointNo + 5) != null)
                    {
                        checkptmanager.checkPointBG.transform.GetChild(checkpointNo + 5).gameObject.SetActive(false);
                    }

                    // In a group of four children checkpoint 3 is last (childCount - 1) and sets
                    // the manager's flag; checkpoints 1 and 2 instead reveal the next child's
                    // meshes and minimap item.
                    if (checkpointNo == checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.childCount - 1)
                    {
                        checkptmanager.isAllCheckPTchecked = true;
                    }

                    if (checkpointNo < checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.childCount - 1)
                    {

                        checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<MeshRenderer>().enabled = true;
                        checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.GetChild(checkpointNo + 1).GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                        checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<bl_MiniMapItem>().enabled = true;
                    }

                }

                // Parking follows the same order but plays no sound, leaves the HUD alone and also
                // turns off this checkpoint's minimap item.
                if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Parking && checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.GetChild(checkpointNo - 1).GetComponent<CheckPointSR>().ischecked)
                {
                    ischecked = true;
                    transform.GetComponent<MeshRenderer>().enabled = false;
                    transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                    transform.GetComponent<bl_MiniMapItem>().enabled = false;
					
                    if (checkpointNo == checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.childCount - 1)
                    {
                        checkptmanager.isAllCheckPTchecked = true;
                    }

                    if (checkpointNo < checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.childCount - 1)
                    {

                        checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<MeshRenderer>().enabled = true;
                        checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.GetChild(checkpointNo + 1).GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                        checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<bl_MiniMapItem>().enabled = true;

                    }

                }

            }
            else if (!ischecked)
            {

                // The start checkpoint runs this only once and always reveals child 1, so each
                // group needs at least two children.
                if (!ischecked)
                {
                    SoundController.Static.playOnCheckPointSound();
                }
                ischecked = true;
                transform.GetComponent<MeshRenderer>().enabled = false;
                transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;

                if (checkptmanager.checkPointBG.transform.GetChild(checkpointNo + 5) != null)
                {
                    checkptmanager.checkPointBG.transform.GetChild(checkpointNo + 5).gameObject.SetActive(false);
                }

                // The mode decides which group's child 1 is revealed; in other modes the start
                // checkpoint is hidden but nothing new appears.
                if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Checkpoint)
                {
                    checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<MeshRenderer>().enabled = true;
                    checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.GetChild(checkpointNo + 1).GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    checkptmanager.checkpoints[PlayerPrefs.GetInt("CkPointLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<bl_MiniMapItem>().enabled = true;
                }
                else if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Parking)
                {
                    checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<MeshRenderer>().enabled = true;
                    checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.GetChild(checkpointNo + 1).GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    checkptmanager.checkpoints[PlayerPrefs.GetInt("ParkingLevelID")].transform.GetChild(checkpointNo + 1).GetComponent<bl_MiniMapItem>().enabled = true;
                }

            }
        }


    }
}
