/*
 * Highlights one level button on the level-select screen: the saved level on start, and the
 * pressed button on press. Before each highlight, every button is reset to normal size and a white
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonsPressed : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{
    public LevelSelect levelselObj;
    public Text levname;

    void Start()
    {
        levelselObj = FindObjectOfType<LevelSelect>();
        for (int a = 0; a < levelselObj.ArrivalLevels.Length; a++)
        {
            levelselObj.ArrivalLevels[a].transform.localScale = new Vector3(1f, 1f, 1f);
        }
        for (int a = 0; a < levelselObj.ArrivalLevels.Length; a++)
        {
            // LevelNames is indexed with the length of ArrivalLevels, so it must have at least as
            // many entries.
            levelselObj.LevelNames[a].color = Color.white;
        }
        // "ArrivalLevelNum" is stored 1-based and must be at least 1, since a value of 0 would
        // index -1.
        levelselObj.ArrivalLevels[PlayerPrefs.GetInt("ArrivalLevelNum") - 1].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        levelselObj.LevelNames[PlayerPrefs.GetInt("ArrivalLevelNum") - 1].color = Color.yellow;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        for (int a = 0; a < levelselObj.ArrivalLevels.Length; a++)
        {
            levelselObj.ArrivalLevels[a].transform.localScale = new Vector3(1f, 1f, 1f);
        }
        for (int a = 0; a < levelselObj.ArrivalLevels.Length; a++)
        {
            levelselObj.LevelNames[a].color = Color.white;
        }
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        levname.color = Color.yellow;
    }//for scaling back select level

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
