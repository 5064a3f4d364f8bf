/*
 * Keeps one achievements object alive across scene loads: the first instance to wake registers
 * itself and survives, and later ones destroy themselves. On waking it starts sign-in with the
 * platform's social service, and on success it replaces profileName with the signed-in user's
 * name. Achievements are reported at full progress by ID. Reporting and the achievements screen do
 * nothing while the user is not signed in.
 */
using UnityEngine;

/// <summary>
/// Kept across scenes. Holds the player's name and picture for the coin header and reports
/// achievements by their ID once the player is signed in.
/// </summary>
public class Check_Achievements : MonoBehaviour
{
    public static Check_Achievements _Instance;

    public string profileName;
    public Sprite _myImage;

    [Header("Achievements")]
    public string Weapon_master;
    public string Weapon_master_ID;
    public string Weapon_expert;
    public string Weapon_expert_ID;
    public string Complete_1st_mission;
    public string Complete_1st_mission_ID;
    public string Sharp_bottleshooter;
    public string Sharp_bottleshooter_ID;
    public string Ultimate_Bottleshooter;
    public string Ultimate_Bottleshooter_ID;
    public string Professional_bottle_shooter;
    public string Professional_bottle_shooter_ID;
    public string Professional_Skills_enhancement;
    public string Professional_Skills_enhancement_ID;
    public string Survivor;
    public string Survivor_ID;
    public string Shooter_in_full_streak;
    public string Shooter_in_full_streak_ID;

    void Awake()
    {
        // A copy built by a later load of the boot scene removes itself here, so the first
        // instance and its sign-in result stay in use.
        if (_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _Instance = this;
        DontDestroyOnLoad(gameObject);
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                profileName = Social.localUser.userName;
            }
        });
    }

    public void UnlockAchievements(string achievementName, string achievementID)
    {
        if (Social.localUser.authenticated)
        {
            // 100 marks the achievement complete; the name only appears in the log line.
            Social.ReportProgress(achievementID, 100, (bool success) =>
            {
                Debug.Log("Achievement " + achievementName + " reported: " + success);
            });
        }
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }
}
