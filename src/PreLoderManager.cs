/*
 * Waits splashScreenTime seconds after start, then replaces the current scene with the scene named
 * MainMenuLevelName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreLoderManager : MonoBehaviour
{
    public string MainMenuLevelName = "MainMenu";
    public float splashScreenTime = 1;
    void Start()
    {
        StartCoroutine(LoadLevel());
    }

    IEnumerator LoadLevel()
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of zero holds off the load.
        yield return new WaitForSeconds(splashScreenTime);
        SceneManager.LoadScene(MainMenuLevelName);
    }
}
