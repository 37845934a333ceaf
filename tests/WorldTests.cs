// [world] jobs: walking and areas, attack, auto battle, interact, area unlock, game speed, taps and camera.
using CyneTro;
using Unity.Cinemachine;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Boots, optionally from an existing save directory, waits three seconds for the menu, presses
    /// Play and waits two seconds for gameplay.
    /// </summary>
    public static void ToGameplay(string dir = null) { Play.Start(dir); Play.Run("wait 3"); Play.Run("click CanvasMainMenu/Play"); Play.Run("wait 2"); }
    static Transform Player => GameplayScene.Player.transform;
    static void Teleport(Vector3 at) { Player.position = at; Play.Run("wait 0.1"); }
    /// <summary>
    /// Returns the first enemy under the named spawner of an area, even if that enemy is inactive.
    /// </summary>
    static EnemyController Enemy(int area, string spawner = "EnemySpawner") => GameplayScene.Areas[area].transform.Find(spawner).GetComponentInChildren<EnemyController>(true);

    [Fact]
    public void AxesWalkIntoTheNextArea()
    {
        ToGameplay();
        Assert.True(Play.Find("Area1/AreaLights").activeSelf);
        Play.Run("axis Vertical 1");
        Play.Run("wait 1");
        // From the spawn at z = -3, one second of forward input moves the player 4.5 to 5.5 units.
        Assert.InRange(Player.position.z, -3 + 4.5f, -3 + 5.5f);
        Play.Run("wait 5");
        Play.Run("axis Vertical 0");
        // After six seconds of walking the player is in the second area, which turns its own
        // lights on and the first area's off.
        Assert.Same(GameplayScene.Areas[1], AreaManager.I.curAreaobj);
        Assert.True(Play.Find("Area2/AreaLights").activeSelf);
        Assert.False(Play.Find("Area1/AreaLights").activeSelf);
    }

    [Fact]
    public void TapsKillTheEnemyWhichDropsAndRespawns()
    {
        ToGameplay();
        Teleport(new Vector3(0, 0, 4));
        var enemy = Enemy(0);
        Assert.Contains("Enemy_ENEMY_1(Clone)/Canvas/Name \"Pocong 1\"", Play.Show());
        Assert.Contains("Canvas/Difficulty \"Easy\"", Play.Show());
        Play.Run("click CanvasHUD/Attack");
        // One attack takes the 20-health enemy down to 5, so a hit does 15 damage.
        Assert.Equal(5f, enemy.baseHealth.curHealth);
        Assert.Contains("HpBar/Value \"5 / 20\"", Play.Show());
        Play.Run("click CanvasHUD/Attack");
        // An attack made straight after the first does nothing, so attacks have a cooldown.
        Assert.Equal(5f, enemy.baseHealth.curHealth);
        Play.Run("wait 0.5");
        // After 0.5 seconds a tap anywhere on screen lands the next hit, which kills the enemy and
        // drops 5 to 9 coins into the money bag.
        Play.Run("mouse 100 100");
        Assert.False(enemy.gameObject.activeSelf);
        Assert.InRange(GameplayManager.I.MoneyBag, 5, 9);
        Play.Run("wait 3");
        // Three seconds later the same enemy object is active again at its full 20 health.
        Assert.True(enemy.gameObject.activeSelf);
        Assert.Equal(20f, enemy.baseHealth.curHealth);
        Assert.Equal(100f, Enemy(0, "BossSpawner").baseHealth.maxHealth);
        GameplayManager.I.MoneyBag = 1000;
        // The money bag is capped, so setting 1000 leaves 150.
        Assert.Equal(150, GameplayManager.I.MoneyBag);
    }

    [Fact]
    public void AutoBattleWalksToEnemiesAndAttacksUntilOff()
    {
        ToGameplay();
        Play.Run("click CanvasHUD/AutoBattle");
        Assert.Contains("AutoBattle/On/Text \"ON\"", Play.Show());
        Play.Run("wait 3");
        Assert.True(GameplayManager.I.MoneyBag > 0);
        Play.Run("click CanvasHUD/AutoBattle");
        Assert.False(GameplayManager.I.IsAutoClick);
        var at = Player.position;
        Play.Run("wait 1");
        // With auto battle off the player no longer moves on its own.
        Assert.Equal(at, Player.position);
    }

    [Fact]
    public void InteractablesShowTheirNameAndRunOnTheKey()
    {
        ToGameplay();
        GameplayManager.I.MoneyBag = 40;
        Teleport(new Vector3(-8, 0, -8));
        Assert.Contains("InteractPrompt/Name \"Tukar Uang\"", Play.Show());
        Play.Run("key E");
        // Exchanging empties the 40-coin bag into money: 100 + 40 = 140.
        Assert.Equal((0L, 140L), (GameplayManager.I.MoneyBag, CurrencyManager.I.GetCurValAmount(CurrencyType.MONEY)));
        Teleport(new Vector3(0, 0, -20));
        Assert.DoesNotContain("InteractPrompt", Play.Show());
        Teleport(new Vector3(-4, 0, 4));
        Play.Run("key E");
        Play.Run("click UIManager/RewardGetPopup/Close");
        Play.Run("key E");
        // Two presses at this spot leave gems at 60, ten above the starting 50.
        Assert.Equal(60, CurrencyManager.I.GetCurValAmount(CurrencyType.GEM));
        bool talked = false;
        Play.Find("Area1/NPC").GetComponent<DialogueController>().onStartSpeech.AddListener(() => talked = true);
        Teleport(new Vector3(4, 0, 0));
        Play.Run("click Player/InteractPrompt/Interact");
        Assert.True(talked);
    }

    [Fact]
    public void AreaGateSellsTheNextArea()
    {
        ToGameplay();
        // The gate is at z = 18, and E opens the panel for buying the next area.
        Teleport(new Vector3(0, 0, 18));
        Play.Run("key E");
        var shown = Play.Show();
        Assert.Contains("CanvasUnlockArea/AreaName \"Desa 2\"", shown);
        Assert.Contains("CanvasUnlockArea/LvReq \"Lv. <color=", shown);
        Play.Run("click CanvasHUD/CanvasUnlockArea/Buy");
        // With only 100 money the purchase fails, opens the gem converter and leaves the area
        // locked.
        Assert.True(UIManager.I.gemConverterUI.gameObject.activeSelf);
        Assert.False(AreaManager.I.GetAreaData(Game.Content.areas[1]).isUnlocked);
        Play.Run("click UIManager/GemConverter/Close");
        CurrencyManager.I.IncreaseCurrency(CurrencyType.MONEY, 500);
        GameplayManager.I.playerLv = 0;
        Play.Run("click CanvasHUD/CanvasUnlockArea/Buy");
        // With enough money, level 0 is still refused, so the level requirement is checked on its
        // own.
        Assert.Contains("Need Higher Level", Play.Show());
        GameplayManager.I.playerLv = 1;
        Play.Run("click CanvasHUD/CanvasUnlockArea/Buy");
        Assert.True(AreaManager.I.GetAreaData(Game.Content.areas[1]).isUnlocked);
        // At level 1 the area unlocks for 500 money, leaving 600 - 500 = 100, and the panel
        // closes.
        Assert.Equal(100, CurrencyManager.I.GetCurValAmount(CurrencyType.MONEY));
        Assert.False(Play.Find("CanvasHUD/CanvasUnlockArea").activeSelf);
    }

    [Fact]
    public void GameSpeedLockedWithoutVipAndKeptAcrossStarts()
    {
        ToGameplay();
        Play.Run("click CanvasHUD/CanvasGameSpeed/SpeedButton");
        Play.Run("click CanvasHUD/CanvasGameSpeed/SpeedList/SPEED2");
        Assert.Contains("Masih locked", Play.Show());
        // Without VIP a higher speed is refused with a message and time stays at normal speed.
        Assert.Equal(1f, Time.timeScale);
        GameManager.I.isVip = true;
        Play.Run("click CanvasHUD/CanvasGameSpeed/SpeedButton");
        Play.Run("click CanvasHUD/CanvasGameSpeed/SpeedButton");
        Play.Run("click CanvasHUD/CanvasGameSpeed/SpeedList/SPEED3");
        Assert.Equal(3f, Time.timeScale);
        Assert.Contains("CurSpeed \"x3\"", Play.Show());
        ToGameplay(Play.SaveDir);
        // After a restart from the save the chosen speed of 3 is kept, while VIP is not.
        Assert.Equal(3f, Time.timeScale);
        Assert.False(GameManager.I.isVip);
    }

    [Fact]
    public void TapShakesCameraTabTogglesCursorPauseStopsTime()
    {
        ToGameplay();
        Play.Run("mouse 960 540");
        // A tap at the screen centre fires exactly one camera impulse.
        Assert.Equal(1, MainCamera.I.GetComponent<CinemachineImpulseSource>().ImpulseCount);
        Play.Run("key Tab");
        // Tab hides the cursor and locks it.
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        Play.Run("click CanvasHUD/Pause");
        Assert.Equal(0f, Time.timeScale);
        Play.Run("click CanvasHUD/Pause");
        // Pause works as a toggle: the first click stops time, the second resumes it.
        Assert.Equal(1f, Time.timeScale);
    }
}
