/*
 * Drives mission play through Play's typed commands and checks combat: reload, grenades, melee,
 * sitting, enemy deaths and return fire, kill waves, and what a win saves and opens. Each test
 * boots a fresh game with Play.Mission, which deletes the saved PlayerPrefs and skips the
 * briefing. Results are read from MainGameInfo, from scene objects found by name, or from the
 * console text Play captures. Timing rests on "wait" commands, so many waits are chosen to fall
 * just before or just after one of the game's delays.
 */
using GlobalInfo;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Each click is one melee strike with the current weapon; the totals passed in below rest on
    /// how many strikes an enemy takes.
    /// </summary>
    static void Melee(int times)
    {
        for (int i = 0; i < times; i++) Play.Run("click OnMeleeAttacking");
    }

    /// <summary>Clears the line of fire, throws a grenade at the enemies and finishes the one nearby.</summary>
    static void WinMission()
    {
        Play.ClearLine();
        // The grenade kills five of the six enemies under LevelMembers1, as the grenade test
        // shows, which leaves one for the ten White Eagle strikes that follow.
        Play.Run("click OnGrenadeThrow", "wait 1.5");
        Melee(10);
        Play.Run("wait 2.5");
    }

    [Fact]
    public void ReloadFillsTheMagazineRefusesAFullOneAndFiringWorksASecondLater()
    {
        Play.Mission(1);
        // The 0.6 second wait lets the switch to the M4 finish; its magazine is then full at 30,
        // so a reload right away is refused and reloading stays false.
        Play.Run("click OnSwitchWeapon", "wait 0.6", "click OnReloadButtonPressed");
        Assert.False(MainGameInfo.reloading);
        Play.Run("press FireButton", "wait 1", "release FireButton");
        Assert.True(MainGameInfo.currentBulletCount < 30);
        // A reload from below 30 refills the magazine to 30 at once but sets reloading, and
        // pressing fire in that state opens no shot period.
        Play.Run("click OnReloadButtonPressed", "press FireButton");
        Assert.Equal(30, MainGameInfo.currentBulletCount);
        Assert.True(MainGameInfo.reloading);
        Assert.False(MainGameInfo.shotPeriod);
        // One second later the reload is over and held fire spends rounds again.
        Play.Run("wait 1");
        Assert.False(MainGameInfo.reloading);
        Play.Run("press FireButton", "wait 0.5", "release FireButton");
        Assert.True(MainGameInfo.currentBulletCount < 30);
    }

    [Fact]
    public void AGrenadeFliesExplodesKillsTheEnemiesBlowsUpTheVehicleAndAtNoneIsRefused()
    {
        Play.Mission(1);
        Play.ClearLine();
        Transform vehicle = Play.Find("MilitaryVehicle").transform;
        // The mission starts with three grenades, so one throw leaves two.
        Play.Run("click OnGrenadeThrow");
        Assert.Equal(2, MainGameInfo.currentGrenadeCount);
        Play.Run("wait 0.5");
        Assert.NotNull(Play.Find("Grenade(Clone)"));
        // The grenade still exists at 0.5 seconds and has been replaced by an explosion by 1.5
        // seconds.
        Play.Run("wait 1");
        Assert.Null(Play.Find("Grenade(Clone)"));
        Assert.NotNull(Play.Find("Explosion(Clone)"));
        // Five kills from one grenade leave one of the six enemies under LevelMembers1 and detach
        // the vehicle from its parent.
        Assert.Equal(5, MainGameInfo.killedNumber);
        Assert.Equal(1, Play.Find("LevelMembers1").transform.childCount);
        Assert.Null(vehicle.parent);
        Assert.NotNull(Play.Find("VehicleExplosion"));
        // The first two throws spend the last two grenades. The third finds none, and a thrown
        // grenade still exists 0.5 seconds after its throw, so the missing clone 0.6 seconds later
        // shows that the third threw nothing.
        Play.Run("click OnGrenadeThrow", "click OnGrenadeThrow", "wait 1.5", "click OnGrenadeThrow", "wait 0.6");
        Assert.Equal(0, MainGameInfo.currentGrenadeCount);
        Assert.Null(Play.Find("Grenade(Clone)"));
    }

    [Fact]
    public void MeleeHitsTheFirstEnemyWithinReachWithTheWeaponsDamage()
    {
        Play.Mission(1);
        Play.Run("click OnSwitchWeapon", "wait 0.6");
        // With the M4, 33 strikes leave the first enemy alive and the 34th kills it, taking
        // LevelMembers1 from six children to five.
        Melee(33);
        Assert.Equal(0, MainGameInfo.killedNumber);
        Melee(1);
        Assert.Equal(1, MainGameInfo.killedNumber);
        Assert.Equal(5, Play.Find("LevelMembers1").transform.childCount);
    }

    [Fact]
    public void SittingRefusesFiringUntilStandingUp()
    {
        Play.Mission(1);
        Play.Run("click OnSitPressed", "wait 1");
        Assert.True(MainGameInfo.sitFlag);
        int rounds = MainGameInfo.currentBulletCount;
        // While seated, a full Shoot spends no round; after standing up, the next Shoot spends
        // exactly one.
        Play.Shoot();
        Assert.Equal(rounds, MainGameInfo.currentBulletCount);
        Play.Run("click OnSitPressed");
        Assert.False(MainGameInfo.sitFlag);
        Play.Shoot();
        Assert.Equal(rounds - 1, MainGameInfo.currentBulletCount);
    }

    [Fact]
    public void EnemiesDieByTheWeaponsDamageAndTheCountAndLabelFollow()
    {
        Play.Mission(1);
        Play.ClearLine();
        // ClearLine already spent 2 of the 7 White Eagle rounds, so these 5 empty the magazine
        // before the reload. With the 4 shots after it, 9 hits leave the enemy alive, and the
        // tenth kills it, taking the label from 15 to 14.
        for (int i = 0; i < 5; i++) Play.Shoot();
        Play.Run("click OnReloadButtonPressed", "wait 1");
        for (int i = 0; i < 4; i++) Play.Shoot();
        Assert.Equal(0, MainGameInfo.killedNumber);
        Play.Shoot();
        Assert.Equal(1, MainGameInfo.killedNumber);
        Assert.Contains("label enemyLabel: 14", Play.Show());
    }

    [Fact]
    public void EnemiesShootBackByTheMissionsDamageWithBloodBelowFiftyAndDeathFailsTheMission()
    {
        Play.Mission(1);
        Play.Run("wait 5");
        // Five seconds of return fire in mission 1 take about six points from 100 health.
        Assert.InRange(MainGameInfo.health, 93.5f, 94.5f);

        // In mission 5 mainBlood is still absent at 6.5 seconds and present by 7.5. Within 8 more
        // seconds health runs out and the no-health failure shows.
        Play.Mission(5, 4);
        Play.Run("wait 6.5");
        Assert.Null(Play.Find("mainBlood"));
        Play.Run("wait 1");
        Assert.NotNull(Play.Find("mainBlood"));
        Play.Run("wait 8");
        Assert.True(MainGameInfo.levelFail);
        Assert.NotNull(Play.Find("level_Fails_no_Health"));
    }

    [Fact]
    public void WavesComeOnAtFiveAndTenKills()
    {
        Play.Mission(1);
        Play.ClearLine();
        // The first grenade's five kills bring on phase_2 but not phase_3; the second grenade's
        // five more, ten in all, bring on phase_3.
        Play.Run("click OnGrenadeThrow", "wait 1.5");
        Assert.NotNull(Play.Find("phase_2"));
        Assert.Null(Play.Find("phase_3"));
        Play.Run("click OnGrenadeThrow", "wait 1.5");
        Assert.Equal(10, MainGameInfo.killedNumber);
        Assert.NotNull(Play.Find("phase_3"));
    }

    [Fact]
    public void AHitOnADeadEnemyDoesNotCountTwice()
    {
        Play.Mission(1);
        GameObject enemy = Play.Find("Enemy");
        // One grenade message kills an enemy outright. A second message sent at once, and a third
        // after a show command, must not raise the kill count above one.
        enemy.SendMessage("OnGrenadeAttacked", null, SendMessageOptions.DontRequireReceiver);
        enemy.SendMessage("OnGrenadeAttacked", null, SendMessageOptions.DontRequireReceiver);
        Play.Run("show");
        enemy.SendMessage("OnGrenadeAttacked", null, SendMessageOptions.DontRequireReceiver);
        Assert.Equal(1, MainGameInfo.killedNumber);
    }

    [Fact]
    public void AllEnemiesGoneCompletesTheMissionAndTheLastOneEndsInComingSoon()
    {
        Play.Mission(1);
        WinMission();
        // The win is flagged at once, but the clear panel appears only two seconds later, with ad
        // 3 shown; currentMission has moved from mission 1's index 0 to 1.
        Assert.True(MainGameInfo.levelComplete);
        Assert.Null(Play.Find("clearPanel"));
        Play.Run("wait 2");
        Assert.NotNull(Play.Find("clearPanel"));
        Assert.Equal(1, MainGameInfo.currentMission);
        Assert.Contains("ConsoliAds.ShowAd(3)", Play.Output.ToString());

        // On mission 5 with four missions saved, a final briefing appears two seconds after the
        // win, and the coming-soon panel only ten seconds after that. Replay then stays on index
        // 4.
        Play.Mission(5, 4);
        WinMission();
        Play.Run("wait 2");
        Assert.NotNull(Play.Find("finalMissionBriefingObject"));
        Assert.Null(Play.Find("comingSoonPanel"));
        Play.Run("wait 10");
        Assert.NotNull(Play.Find("comingSoonPanel"));
        Play.Run("click OnReplayButtonPressed", "wait 1");
        Assert.Equal(4, MainGameInfo.currentMission);
    }

    [Fact]
    public void AfterAWinNextReplayAndMainMenuSaveMaxLevelsOnlyGrowing()
    {
        Play.Mission(1);
        WinMission();
        // Next after a first win raises MaxLevels from an empty save to 1 and logs Level_1 for the
        // following mission.
        Play.Run("wait 2", "click OnNextLevelPressed", "wait 1", "show");
        Assert.Equal(1, PlayerPrefs.GetInt("MaxLevels"));
        Assert.Equal(1, MainGameInfo.currentMission);
        Assert.Contains("ConsoliAds.LogScreen(Level_1)", Play.Output.ToString());

        Play.Mission(1);
        WinMission();
        // Replay after the win sets currentMission back to 0 and opens scene 4, the mission scene.
        Play.Run("wait 2", "click OnReplayButtonPressed", "wait 1", "show");
        Assert.Equal(0, MainGameInfo.currentMission);
        Assert.Contains("scene 4", Play.Show());

        // With three missions saved, winning mission 1 leaves MaxLevels at 3 rather than lowering
        // it, and main menu opens scene 1.
        Play.Mission(1, 3);
        WinMission();
        Play.Run("wait 2", "click OnMainMenuButtonPressed", "wait 1");
        Assert.Equal(3, PlayerPrefs.GetInt("MaxLevels"));
        Assert.Contains("scene 1", Play.Show());
    }
}
