/*
 * Refreshes the mode-select screen on each enable. Entry i of mode stands for mode i+1: its stars
 * on unlocked levels are summed into starsTextMode[i], and its lock image shows unless the mode is
 * saved as unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeSelection : MonoBehaviour
{
    public GameObject[] mode;
    public Text[] starsTextMode;
    public Image[] lokedImages;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void OnEnable()
    {
        for (int i = 0; i < mode.Length; i++)
        {
            int stars = 0;
            for (int j = 0; j < PlayerPrefHelper.getLevelUnlocked(i + 1); j++)
            {
                stars = stars + PlayerPrefHelper.getLevelStar(i + 1, j + 1);
            }
            starsTextMode[i].text = stars+"";


            if (PlayerPrefHelper.getModeUnlocked(i + 1))
            {
                lokedImages[i].gameObject.SetActive(false);
            }
            else
            {
                lokedImages[i].gameObject.SetActive(true);
            }
        }
        // Marks the unlock prompt as shown once the bar edition mode is unlocked, so the flag is
        // set only once.
        if (PlayerPrefHelper.getModeUnlocked(PlayerPrefHelper.MODE_BAR_EDITION) && !PlayerPrefHelper.isUnlockModePromptShown())
        {
            PlayerPrefHelper.setUnlockModePromptShown();
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void ModeSelect(int mode)
    {
    }
}
