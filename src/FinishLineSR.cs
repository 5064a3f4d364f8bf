using UnityEngine;

/// <summary>
/// The level's finish line. It holds the level-complete menu and shows it when the level is won.
/// </summary>
public class FinishLineSR : MonoBehaviour
{
    public GameObject levelCompleteMenu;

    public void LevelCompletedMenu(GameObject car, GameObject particle)
    {
        // The win effect is placed on the car and plays there.
        particle.transform.position = car.transform.position;
        particle.transform.parent = car.transform;
        particle.SetActive(true);
        levelCompleteMenu.SetActive(true);
        SoundController.Static.PlayLevlComptSound();
    }
}
