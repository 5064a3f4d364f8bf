/*
 * Drains an AI car's health bar by shrinking its X scale and handles the wreck once the bar is
 * empty. setHealthBar is the entry point: it reads the play mode and level state from
 * LevelManagerCrime and moves the shared particle object onto the wrecked car. It then either
 * finishes the level or starts HideAICars, which removes the car after a slowed-down delay.
 * totalCrashes is static, so every instance adds to one count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIHealth : MonoBehaviour
{
    public GameObject particleObj;
    /// <summary>
    /// Shared by every AIHealth and reset to zero whenever any instance starts, so it counts wrecks
    /// since the latest Start.
    /// </summary>
    public static int totalCrashes;
    public Camera mainCamobj;

    // Use this for initialization
    void Start()
    {
        totalCrashes = 0;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each call removes 1/value of a full-width bar, so value is the number of hits a bar of width
    /// 1 can take; in FreeMode nothing happens.
    /// </summary>
    public void setHealthBar(float value, GameObject healthObj)
    {
        if (LevelManagerCrime.StaticInstance.playmode != LevelManagerCrime.PlayMode.FreeMode)
        {
            if (healthObj.transform.localScale.x > 0)
            {
                // With value 20 each hit removes 0.05, so a bar starting at 1 empties after 20
                // calls; value 0 gives infinity and that hit is skipped.
                float temp = 1 / value;

                if (!float.IsInfinity(temp))
                {
                    healthObj.transform.localScale = new Vector3(healthObj.transform.localScale.x - temp, healthObj.transform.localScale.y, healthObj.transform.localScale.z);
                }
            }
            // An emptied bar is hidden below, so later hits on a wrecked car are ignored.
            else if (healthObj.activeSelf)
            {
                healthObj.transform.localScale = new Vector3(0, healthObj.transform.localScale.y, healthObj.transform.localScale.z);
                healthObj.SetActive(false);
                particleObj.transform.position = healthObj.transform.root.position;
                particleObj.transform.parent = healthObj.transform.root;
                totalCrashes++;

                // Only active cars are found, so a car already hidden by HideAICars no longer
                // counts; fewer than two controllers left ends the level.
                if (FindObjectsOfType<RCC_AICarController>().Length < 2)
                {
                    LevelManagerCrime.StaticInstance.isLevelComplete = true;
                    if (LevelManagerCrime.StaticInstance.playmode != LevelManagerCrime.PlayMode.FreeMode)
                    {
                        LevelManagerCrime.StaticInstance.finishlineObj.LevelCompletedMenu(healthObj.transform.root.gameObject, particleObj);
                    }

                    if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Arivial)
                    {
                        // Unlocks the next level only when the finished level is the newest
                        // unlocked one: ID 2 with Num 3 raises Num to 4, while replaying ID 0
                        // changes nothing.
                        if (PlayerPrefs.GetInt("ArrivalLevelID") + 1 == PlayerPrefs.GetInt("ArrivalLevelNum"))
                        {
                            PlayerPrefs.SetInt("ArrivalLevelNum", PlayerPrefs.GetInt("ArrivalLevelNum") + 1);
                        }
                    }
                    else if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Checkpoint)
                    {
                        if (PlayerPrefs.GetInt("CkPointLevelID") + 1 == PlayerPrefs.GetInt("CkPointLevelNum"))
                        {
                            PlayerPrefs.SetInt("CkPointLevelNum", PlayerPrefs.GetInt("CkPointLevelNum") + 1);
                        }
                    }
                    else if (LevelManagerCrime.StaticInstance.playmode == LevelManagerCrime.PlayMode.Parking)
                    {
                        if (PlayerPrefs.GetInt("ParkingLevelID") + 1 == PlayerPrefs.GetInt("ParkingLevelNum"))
                        {
                            PlayerPrefs.SetInt("ParkingLevelNum", PlayerPrefs.GetInt("ParkingLevelNum") + 1);
                        }
                    }
                }
                else
                {
                    particleObj.SetActive(true);
                    StartCoroutine(HideAICars(healthObj, 0.4f));
                    // WaitForSeconds runs on scaled time, so at 0.07 the 0.4 second wait lasts
                    // about 5.7 real seconds of slow motion.
                    Time.timeScale = 0.07f;
                }

            }
        }
    }


    IEnumerator HideAICars(GameObject healthObj, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // Removes the minimap marker and deactivates the whole car before normal time is restored.
        healthObj.transform.root.GetComponent<bl_MiniMapItem>().DestroyItem(true);
        healthObj.transform.root.gameObject.SetActive(false);
        particleObj.SetActive(false);
        Time.timeScale = 1;
    }
}
