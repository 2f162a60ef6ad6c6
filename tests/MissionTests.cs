/*
 * Plays mission 1, and missions 2 to 5 for some checks, through Play's commands. The tests cover
 * the briefing and loadout, riding and jumping on the horse or cart, aiming, the two weapons,
 * shootable targets, pausing, the time limit, failure and the ads along the way. Each test boots a
 * fresh game. Positions are read on the z axis, along which the rider moves forward. Counts come
 * from MainGameInfo or from labels in the Show text.
 */
using GlobalInfo;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Fact]
    public void MissionSetupAndBriefingForTenAndAHalfSecondsOrUntilATap()
    {
        // Without the skipping tap the mission stays paused under its briefing. The loadout is 7
        // White Eagle rounds and 3 grenades, and mission 1 seats the character on the horse.
        Play.Mission(1, 0, false);
        Assert.True(MainGameInfo.pauseFlag);
        Assert.Equal(7, MainGameInfo.currentBulletCount);
        Assert.Equal(3, MainGameInfo.currentGrenadeCount);
        Assert.Equal(WeaponType.White_Eage, MainGameInfo.currentWeaponType);
        Assert.Equal(Play.Find("Horse").transform, Play.Find("MainCharacter").transform.parent);
        Assert.Null(Play.Find("Cart"));
        Assert.NotNull(Play.Find("LevelMembers1"));
        Assert.NotNull(Play.Find("missionBriefingUI1"));
        // The briefing ends between 10.3 and 10.5 seconds. Then the HUD labels appear, fifteen
        // enemies are counted and play unpauses.
        Play.Run("wait 10.3");
        Assert.DoesNotContain("Mission 1", Play.Show());
        Play.Run("wait 0.2");
        Assert.Contains("label missionNumber: Mission 1", Play.Show());
        Assert.Contains("label enemyLabel: 15", Play.Show());
        Assert.False(MainGameInfo.pauseFlag);
        Assert.NotNull(Play.Find("TouchController"));

        // Mission 4 seats the character on the cart instead, and its clock reads 599 once the
        // briefing is skipped.
        Play.Mission(4, 3);
        Assert.Contains("label missionNumber: Mission 4", Play.Show());
        Assert.Contains("label time_Label: 599", Play.Show());
        Assert.Equal(Play.Find("Cart").transform, Play.Find("MainCharacter").transform.parent);
        Assert.Null(Play.Find("Horse"));
    }

    [Fact]
    public void RidingForwardBackAtHalfSpeedBlockedByTheWallAndCartWheelsTurn()
    {
        Play.Mission(1);
        Transform horse = Play.Find("Horse").transform;
        // Full forward axis for one second covers about 5 units. One second back covers about 2.5,
        // half the forward speed.
        Play.Run("axis Vertical 1", "wait 1");
        Assert.InRange(horse.position.z, 4.8f, 5.2f);
        Assert.InRange(Play.Find("MainCharacter").transform.position.z, 4.8f, 5.2f);
        Play.Run("axis Vertical -1", "wait 1");
        Assert.InRange(horse.position.z, 2.3f, 2.7f);
        // Four more seconds backward would reach about -7.5 without the wall, but the horse stops
        // near -0.5.
        Play.Run("wait 4");
        Assert.InRange(horse.position.z, -0.6f, -0.4f);

        Play.Mission(3, 2);
        Transform wheel = Play.Find("wheel1").transform;
        // Half a second forward on the cart turns wheel1 away from the identity rotation, which a
        // w below 0.99 detects.
        Play.Run("axis Vertical 1", "wait 0.5");
        Assert.True(wheel.localRotation.w < 0.99f);
    }

    [Fact]
    public void RidingIntoTheObstacleWithoutAJumpFailsTheMission()
    {
        Play.Mission(1);
        // At about 5 units a second, three seconds forward reach the obstacle, which takes all
        // health.
        Play.Run("axis Vertical 1", "wait 3");
        Assert.True(MainGameInfo.health <= 0f);
        // The no-health message is up within a second, and the fail panel and its background
        // appear only about three seconds after that.
        Play.Run("wait 1");
        Assert.Contains("objects: ", Play.Show());
        Assert.NotNull(Play.Find("level_Fails_no_Health"));
        Assert.Null(Play.Find("failPanel"));
        Play.Run("wait 3");
        Assert.NotNull(Play.Find("failPanel"));
        Assert.NotNull(Play.Find("backgroundPanel"));
    }

    [Fact]
    public void JumpOnlyWhileMovingForwardClearsTheObstacle()
    {
        Play.Mission(1);
        // The jump key while standing still triggers nothing; after 1.5 seconds of forward riding
        // it triggers the jump.
        Play.Run("key A");
        Assert.DoesNotContain("Jump Animator Triggered", Play.Output.ToString());
        Play.Run("axis Vertical 1", "wait 1.5", "key A");
        Assert.Contains("Jump Animator Triggered", Play.Output.ToString());
        // The jump carries the horse past z 15 with health left, and the obstacle is gone.
        Play.Run("wait 4");
        Assert.True(MainGameInfo.health > 0f);
        Assert.Null(Play.Find("Obstacle"));
        Assert.True(Play.Find("Horse").transform.position.z > 15f);
    }

    [Fact]
    public void AimRayTargetsTheBoxThenTheEnemyAndSetsTheVerticalAngle()
    {
        Play.Mission(1);
        // At the start the aim ray meets the treasure box near z 9.5 and the vertical angle is
        // negative. Once the line is cleared, it meets the enemy near z 29.5 with the aim sprite
        // in the same tint.
        Assert.Contains("sprite aimSprite: RGBA(0.8, 0.1, 0.1, 1.0)", Play.Show());
        Assert.InRange(MainGameInfo.targetPos.z, 9.4f, 9.6f);
        Assert.True(MainGameInfo.m4_vertAngle < 0f);
        Play.ClearLine();
        Assert.InRange(MainGameInfo.targetPos.z, 29.4f, 29.6f);
        Assert.Contains("sprite aimSprite: RGBA(0.8, 0.1, 0.1, 1.0)", Play.Show());
    }

    [Fact]
    public void WhiteEagleFiresOnReleaseOnceASecondAndRefusesAnEmptyMagazine()
    {
        Play.Mission(1);
        // The White Eagle fires only on release: holding for 0.4 seconds spends nothing, and the
        // release spends one round and hits the box for 50.
        Play.Run("press FireButton", "wait 0.4");
        Assert.Equal(0, MainGameInfo.score);
        Play.Run("release FireButton");
        Assert.Equal(6, MainGameInfo.currentBulletCount);
        Assert.Equal(50, MainGameInfo.score);
        // A second release right away is refused. After the one-second period, six shots a second
        // apart empty the magazine, and a release on zero neither fires nor opens a shot period.
        Play.Run("press FireButton", "release FireButton");
        Assert.Equal(6, MainGameInfo.currentBulletCount);
        Play.Run("wait 1");
        for (int i = 0; i < 6; i++) Play.Run("press FireButton", "release FireButton", "wait 1");
        Assert.Contains("label bulletAmmo_Label: 0/7", Play.Show());
        Play.Run("press FireButton", "release FireButton");
        Assert.Equal(0, MainGameInfo.currentBulletCount);
        Assert.False(MainGameInfo.shotPeriod);
    }

    [Fact]
    public void M4HeldFiresEveryShotRangeDropsCartridgesAndReloadsWhenEmpty()
    {
        Play.Mission(1);
        // Held M4 fire spends 3 or 4 rounds in one second and drops cartridges as it fires.
        Play.Run("click OnSwitchWeapon", "wait 0.6", "press FireButton", "wait 1");
        Assert.InRange(MainGameInfo.currentBulletCount, 26, 27);
        Assert.Contains("Cartridge(Clone)", Play.Show());
        // Over nine more seconds the magazine empties and refills itself to 30, with reloading
        // set.
        Play.Run("wait 9");
        Assert.Equal(30, MainGameInfo.currentBulletCount);
        Assert.True(MainGameInfo.reloading);
        Assert.False(MainGameInfo.shotPeriod);
        // 28 rounds reached the first enemy; the empty-magazine tick fired none.
        Play.Run("release FireButton", "wait 1", "press FireButton", "wait 1.6");
        // The first 2 of the 30 rounds took the box and the item, leaving 28 on the enemy. The 5
        // after the reload make 33 hits without a kill, and the next shot within 0.3 seconds
        // kills, as the 34th melee strike does.
        Assert.Equal(25, MainGameInfo.currentBulletCount);
        Assert.Equal(0, MainGameInfo.killedNumber);
        Play.Run("wait 0.3");
        Assert.Equal(1, MainGameInfo.killedNumber);
    }

    [Fact]
    public void SwitchWeaponSwapsMagazineAndModelAgainAndAgain()
    {
        Play.Mission(1);
        // Each switch needs the 0.6 second wait and swaps both the magazine shown and the visible
        // model; switching back restores the White Eagle's 7 rounds.
        Play.Run("click OnSwitchWeapon", "wait 0.6");
        Assert.Equal(WeaponType.M4, MainGameInfo.currentWeaponType);
        Assert.Contains("label bulletAmmo_Label: 30/30", Play.Show());
        Assert.NotNull(Play.Find("M4Model"));
        Assert.Null(Play.Find("WhiteEagleModel"));
        Play.Run("click OnSwitchWeapon", "wait 0.6");
        Assert.Equal(WeaponType.White_Eage, MainGameInfo.currentWeaponType);
        Assert.Equal(7, MainGameInfo.currentBulletCount);
        Assert.NotNull(Play.Find("WhiteEagleModel"));
        Assert.Null(Play.Find("M4Model"));
    }

    [Fact]
    public void AShotBoxPaysFiftyAndLeavesItsParticleAndAnItemGroupGoesBelowFour()
    {
        Play.Mission(1);
        // A shot box adds 50 to the score, disappears and leaves a particle clone. The item group
        // survives that shot, and the next shot, also worth 50, removes it.
        Play.Shoot();
        Assert.Contains("label score: 50", Play.Show());
        Assert.Null(Play.Find("TreasureBox"));
        Assert.NotNull(Play.Find("TreasureParticle(Clone)"));
        Assert.NotNull(Play.Find("ItemGroup"));
        Play.Shoot();
        Assert.Equal(100, MainGameInfo.score);
        Assert.Null(Play.Find("ItemGroup"));
    }

    [Fact]
    public void PauseAndResumeByEscapeAndButtons()
    {
        Play.Mission(1);
        // Escape and the pause button pause at once and hide the main UI panel; unpausing by
        // Escape or Resume is checked after a 0.5 second wait.
        Play.Run("key Escape");
        Assert.True(MainGameInfo.pauseFlag);
        Assert.NotNull(Play.Find("pausePanel"));
        Assert.Null(Play.Find("mainUIPanel"));
        Play.Run("key Escape", "wait 0.5");
        Assert.False(MainGameInfo.pauseFlag);
        Assert.Null(Play.Find("pausePanel"));
        Assert.NotNull(Play.Find("mainUIPanel"));
        Play.Run("click OnPauseButtonClicked");
        Assert.True(MainGameInfo.pauseFlag);
        Play.Run("click OnResumeButtonClicked", "wait 0.5");
        Assert.False(MainGameInfo.pauseFlag);
    }

    [Fact]
    public void TimeUpFailsTheMissionAndEscapeThenDoesNothing()
    {
        Play.Mission(1);
        // The enemies would take all health long before the 300 seconds run out.
        MainGameInfo.gameTime = 4f;
        // Starting from 4 seconds, two seconds leave the label at 2 with no failure; two more run
        // the clock out and fail the mission.
        Play.Run("wait 2");
        Assert.Null(Play.Find("level_Fails_no_Time"));
        Assert.Contains("label time_Label: 2", Play.Show());
        Play.Run("wait 2");
        Assert.True(MainGameInfo.levelFail);
        Assert.NotNull(Play.Find("level_Fails_no_Time"));
        // After a time failure Escape opens no pause panel, and the fail panel still appears
        // within three seconds.
        Play.Run("key Escape", "wait 3");
        Assert.NotNull(Play.Find("failPanel"));
        Assert.Null(Play.Find("pausePanel"));
    }

    [Fact]
    public void AfterAFailureMainMenuAndReplayKeepMaxLevelsAndOpenTheirScenes()
    {
        Play.Mission(1, 2);
        // Riding into the obstacle fails the mission after about three seconds, and the fail panel
        // follows about four seconds later, so seven seconds leave its buttons ready. MaxLevels
        // stays at the saved 2.
        Play.Run("axis Vertical 1", "wait 7", "click OnMainMenuButtonPressed", "wait 1", "show");
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevels"));
        Assert.Contains("scene 1", Play.Show());

        Play.Mission(2, 2);
        // Replay keeps currentMission on 1, mission 2's zero-based index, and after two show
        // commands the mission scene 4 is open.
        Play.Run("axis Vertical 1", "wait 7", "click OnReplayButtonPressed", "wait 1");
        Assert.Equal(2, PlayerPrefs.GetInt("MaxLevels"));
        Assert.Equal(1, MainGameInfo.currentMission);
        Play.Run("show", "show");
        Assert.Contains("scene 4", Play.Show());
    }

    [Fact]
    public void AdsAtMenuSelectLoadingPauseAndTheEndOfAMission()
    {
        Play.Mission(1);
        // Over one session the console shows ad 0 and the banner at the splash, ad 1 at mission
        // select, Level_0 logged and the banner hidden at loading, ad 2 on pause, and ad 3 once
        // the ride into the obstacle ends the mission.
        Play.Run("click OnPauseButtonClicked", "click OnResumeButtonClicked", "wait 0.5", "axis Vertical 1", "wait 4");
        string output = Play.Output.ToString().Replace("\r", "");
        Assert.Contains("ConsoliAds.ShowAd(0)\nConsoliAds.showAdmobBanner()", output);
        Assert.Contains("ConsoliAds.ShowAd(1)", output);
        Assert.Contains("ConsoliAds.LogScreen(Level_0)\nConsoliAds.hideAdmobBanner()", output);
        Assert.Contains("ConsoliAds.ShowAd(2)", output);
        Assert.Contains("ConsoliAds.ShowAd(3)", output);
    }
}
