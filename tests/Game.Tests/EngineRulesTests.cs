/*
 * Three tests drive the game's own scripts through EngineHost's frames and timers, then check what
 * the engine leaves behind. The first checks that the player's start-up instantiates a gun whose
 * references point into the new copy rather than the prefab. The second checks that a breakable
 * item's hide and return delays follow scaled time. The third checks that level loading moves from
 * a fractional progress straight to 100 and hides its loading image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The engine rules the jobs rest on, each shown through the game's own scripts.</summary>
public class EngineRulesTests : EngineTest
{
    [Fact]
    public void PlayerAwakeInstantiatesTheSelectedGunWithItsFieldsPointingIntoTheCopy()
    {
        GameObject prefab = Scenes.GunPrefab();
        var player = Add<Player>("Player");
        player.transform.position = new Vector3(2, 1, 3);
        player._gunManager = Add<GunManager>("GunManager");
        player._gunManager.AllGuns = new[] { prefab };
        // The player's start-up only runs once the host flushes, so every assertion below needs
        // this call first.
        EngineHost.Flush();

        Gun gun = player.gun;
        Assert.NotEqual(prefab.GetComponent<Gun>(), gun);
        Assert.Null(gun.transform.parent);
        Assert.Equal(new Vector3(2, 1, 3), gun.transform.position);
        Assert.Equal(gun.transform, gun.bulletSpawn.parent);
        Assert.Equal(gun.gameObject, gun.gunPrefab.transform.parent.gameObject);
        Assert.Equal(gun.GetComponent<Animator>(), gun.animatorController);
        Assert.Equal(prefab.GetComponent<Gun>().bulletPrefab, gun.bulletPrefab);
        Assert.Equal(gun.gameObject, GameObject.FindWithTag("Gun"));
    }

    [Fact]
    public void BrakableItemHidesFiveSecondsAfterThePlayersHitAndReturnsTenSecondsLater()
    {
        var item = Obj("Cone", null, typeof(Rigidbody), typeof(BoxCollider)).AddComponent<BrakableItems>();
        item.transform.position = new Vector3(1, 0, 1);
        var car = Obj("Car", null, typeof(BoxCollider));
        car.tag = "Player";
        EngineHost.Frame(0.1f);
        item.transform.position = new Vector3(3, 0, 1);

        var hit = new Collision { collider = car.GetComponent<BoxCollider>() };
        item.SendMessage("OnCollisionEnter", hit);
        Time.timeScale = 0.5f;
        // At half time scale, 9.8 real seconds is 4.9 game seconds, just short of the five-second
        // hide. The second hit at 45 does not restart the delay, because the item is hidden 0.4
        // seconds later.
        EngineHost.Run(9.8f);
        Assert.True(item.gameObject.activeSelf);
        item.SendMessage("OnCollisionEnter", hit);
        EngineHost.Run(0.4f);
        Assert.False(item.gameObject.activeSelf);
        Time.timeScale = 1f;
        EngineHost.Run(9.8f);
        Assert.False(item.gameObject.activeSelf);
        EngineHost.Run(0.4f);
        Assert.True(item.gameObject.activeSelf);
        // The expected position is where the item stood at the first frame, not where it was moved
        // to afterwards.
        Assert.Equal(new Vector3(1, 0, 1), item.transform.position);
    }

    [Fact]
    public void GameManagerLoadLevelActivatesTheSceneAtNinetyPercentAndClosesItsLoadingImage()
    {
        var manager = Add<GameManager>("GameManager");
        manager.gunSName = new[] { "Pistol" };
        EngineHost.Wire(manager, manager.transform);
        EngineHost.Frame();
        manager.LoadLevel("Mode1");
        Assert.True(manager.loadingImage.activeSelf);
        EngineHost.Run(1f);
        Assert.True(manager.loadingImage.activeSelf);
        Assert.Equal("Test", SceneManager.GetSceneAt(0).name);
        // At most six 0.1-second frames are allowed, and progress must stay below 0.9 until it
        // becomes exactly 100.
        for (int i = 0; i < 6 && manager.levelLoadProgress < 100; i++)
        {
            Assert.True(manager.levelLoadProgress < 0.9f);
            EngineHost.Frame(0.1f);
        }
        Assert.Equal(100, manager.levelLoadProgress);
        Assert.False(manager.loadingImage.activeSelf);
        // The new scene only shows at index 0 one frame after progress reaches 100.
        EngineHost.Frame(0.1f);
        Assert.Equal("Mode1", SceneManager.GetSceneAt(0).name);
        Assert.NotNull(Find<LevelUIManager>());
        Assert.Equal(manager, GameManager._Instance);
    }
}
