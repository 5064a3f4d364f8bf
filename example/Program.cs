// The start: plays the main flow with the game's real classes, doing Unity's part. It boots,
// picks Training in the car game's menu, starts level 1 of mode 1, aims at each bottle, fires
// with the crosshair button, and prints what the game shows.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        // Scenes.Register ties each scene name to its builder, so it has to run before the first
        // LoadNow below and before the game loads Home or a level scene by name.
        EngineHost.Reset();
        Scenes.Register();

        Step("Boot: the game manager, achievements, ads and sounds; the home scene after 1 s");
        EngineHost.LoadNow("Boot");
        // The preloader switches to Home after 1 s, so running 1.5 s leaves the home scene built
        // before it is searched below.
        EngineHost.Run(1.5f);

        var home = UnityEngine.Object.FindObjectOfType<MainMenu>();
        Step("Home: the name label reads \"" + home.HomeusernameTxt.text + "\"; the player picks Training");
        UnityEngine.Object.FindObjectOfType<CarSelect>().ModeSelection("Training");
        EngineHost.Run(1f);

        Step("Training menu: level 1 of mode 1, no extra coins");
        var menu = UnityEngine.Object.FindObjectOfType<MainMenuManager>();
        menu.Level(1);
        menu.extraCoin(false);
        EngineHost.Run(3f);

        var level = UnityEngine.Object.FindObjectOfType<LevelManager>();
        Step("Level scene loaded: " + level.NoOfBottle + " bottles, " + level.maxBullet + " bullets; OK on the detail panel");
        level.DetailOkButton.onClick.Invoke();
        EngineHost.Run(0.5f);

        // Both objects are found by the names Scenes.Level and Scenes.Canvas give them.
        Button fire = GameObject.Find("ShootButton").GetComponent<Button>();
        Transform player = GameObject.Find("Player").transform;
        foreach (GameObject bottle in FindBottles())
        {
            Step("Aim at the bottle at " + bottle.transform.position + " and fire");
            // Aims at child 0, the tagged Glass that carries the collider, not at the bottle's
            // root, which has no collider of its own.
            player.LookAt(bottle.transform.GetChild(0).position);
            fire.onClick.Invoke();
            EngineHost.Run(0.5f);
        }
        // Gives the game 4 more seconds after the last shot before the saved progress is read
        // below.
        EngineHost.Run(4f, 1f / 30f);

        int coins = PlayerPrefHelper.getGameMoney();
        int stars = PlayerPrefHelper.getLevelStar(1, 1);
        int unlocked = PlayerPrefHelper.getLevelUnlocked(1);
        Step("Result");
        Console.WriteLine("Coins: " + coins);
        Console.WriteLine("Stars of level 1: " + stars);
        Console.WriteLine("Unlocked levels of mode 1: " + unlocked);
        foreach (Exception e in EngineHost.Errors) Console.WriteLine("Script error: " + e.Message);
        // Exit code 0 only when coins were earned, level 1 of mode 1 has at least 2 stars, mode 1
        // reports exactly 2 unlocked levels and no script error was recorded; otherwise 1.
        return coins > 0 && stars >= 2 && unlocked == 2 && EngineHost.Errors.Count == 0 ? 0 : 1;
    }

    /// <summary>
    /// Each ExplosionBottle sits on a bottle's root object, so this yields one root per bottle, in
    /// the order FindObjectsOfType returns them.
    /// </summary>
    static GameObject[] FindBottles() =>
        Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<ExplosionBottle>(), b => b.gameObject);

    static void Step(string text) => Console.WriteLine("== " + text);
}
