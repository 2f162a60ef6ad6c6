/*
 * Checks the splash, main menu and mission select through Play.Start and typed commands: what each
 * button and the Escape key open, the sound setting, the ad and screen-log lines written to the
 * console, and the locks that the saved MaxLevels gives mission select. Play.Start deletes saved
 * progress, so MaxLevels exists only when a test passes it in. Scenes are read from the Show text
 * by number: 1 is the menu, 2 is mission select, 3 follows the choice of a mission, and 4 is the
 * mission.
 */
using GlobalInfo;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashResetsTheScoreAndOpensTheMenu()
    {
        // The score is set before boot so the splash's reset to 0 can be seen.
        MainGameInfo.score = 120;
        Play.Start();
        Assert.Equal(0, MainGameInfo.score);
        Assert.Contains("scene 1", Play.Show());
        Assert.Contains("ConsoliAds.ShowAd(0)", Play.Output.ToString());
        Assert.Contains("ConsoliAds.showAdmobBanner()", Play.Output.ToString());
    }

    [Fact]
    public void SoundToggleSetsVolumeAndIconAndIsKeptWhenTheMenuLoadsAgain()
    {
        Play.Start();
        // Sound off sets the listener volume to 0 and the icon to sound_off. Leaving for mission
        // select and coming back with Escape, whose half-second delay the 0.6 wait covers, must
        // keep both.
        Play.Run("click OnSoundButtonPressed");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("sprite soundImg: sound_off", Play.Show());
        Play.Run("click OnPlayButtonPressed", "key Escape", "wait 0.6");
        Assert.Contains("scene 1", Play.Show());
        Assert.Contains("sprite soundImg: sound_off", Play.Show());
        Play.Run("click OnSoundButtonPressed");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Contains("sprite soundImg: sound_on", Play.Show());
    }

    [Fact]
    public void MoreRateAndPrivacyOpenTheirAddresses()
    {
        Play.Start();
        // Each of the three buttons writes one Application.OpenURL line to the console, which Play
        // captures in Output.
        Play.Run("click OnMoreButtonPressed", "click OnRateButtonPressed", "click PrivacyPolicy");
        string output = Play.Output.ToString();
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", output);
        Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.samplestudio.western.cop.wild.police", output);
        Assert.Contains("Application.OpenURL http://www.samplestudio.example/privacy-policy.php", output);
    }

    [Fact]
    public void ExitPromptOpensAndClosesByButtonAndEscapeAndYesQuits()
    {
        Play.Start();
        // Escape on the menu swaps the menu panel for the exit panel, and a second Escape swaps
        // them back. The No button closes the panel the same way without quitting; only Yes writes
        // Application.Quit.
        Play.Run("key Escape");
        Assert.Contains("objects: MainMenu, exitPanel", Play.Show());
        Play.Run("key Escape");
        Assert.Contains("objects: MainMenu, menuPanel, soundImg", Play.Show());
        Play.Run("click OnExitButtonPressed");
        Assert.Contains("objects: MainMenu, exitPanel", Play.Show());
        Play.Run("click OnNoExitButtonPressed");
        Assert.Contains("objects: MainMenu, menuPanel, soundImg", Play.Show());
        Assert.DoesNotContain("Application.Quit", Play.Output.ToString());
        Play.Run("click OnExitButtonPressed", "click OnYesExitButtonPressed");
        Assert.Contains("Application.Quit", Play.Output.ToString());
    }

    [Fact]
    public void PlayOpensMissionSelect()
    {
        Play.Start();
        Play.Run("click OnPlayButtonPressed", "show");
        Assert.Contains("scene 2", Play.Show());
        Assert.Contains("ConsoliAds.ShowAd(1)", Play.Output.ToString());
    }

    [Fact]
    public void MissionSelectLocksFollowTheSavedMaxLevelsAndALockedMissionDoesNothing()
    {
        Play.Start();
        Play.Run("click OnPlayButtonPressed", "show");
        // With nothing saved only mission 1 is open, so locks 2 to 6 show and clicking mission 2
        // leaves mission select in place.
        Assert.Contains("objects: LevelSelect, lock_Mission2, lock_Mission3, lock_Mission4, lock_Mission5, lock_Mission6\n", Play.Show().Replace("\r", ""));
        Play.Run("click OnMission_2", "show");
        Assert.Contains("scene 2", Play.Show());

        // MaxLevels 2 opens missions 1 to 3. Choosing mission 3 sets the zero-based currentMission
        // to 2 and opens scene 3.
        Play.Start(2);
        Play.Run("click OnPlayButtonPressed", "show");
        Assert.Contains("objects: LevelSelect, lock_Mission4, lock_Mission5, lock_Mission6\n", Play.Show().Replace("\r", ""));
        Play.Run("click OnMission_3");
        Assert.Equal(2, MainGameInfo.currentMission);
        Assert.Contains("Mission_3", Play.Output.ToString());
        Assert.Contains("scene 3", Play.Show());
    }

    [Fact]
    public void BackAndEscapeReturnToTheMenuAfterHalfASecond()
    {
        Play.Start();
        // Back and Escape both wait half a second: at 0.4 seconds mission select is still showing,
        // and at 0.5 the menu is.
        Play.Run("click OnPlayButtonPressed", "click OnReturnToMain", "wait 0.4");
        Assert.Contains("scene 2", Play.Show());
        Play.Run("wait 0.1");
        Assert.Contains("scene 1", Play.Show());
        Play.Run("click OnPlayButtonPressed", "key Escape", "wait 0.5");
        Assert.Contains("scene 1", Play.Show());
    }

    [Fact]
    public void LoadingResetsTheMissionStateLogsItAndOpensTheMission()
    {
        Play.Start(1);
        // Stale mission values set here must be reset by loading: health back to 100, the failure
        // flag cleared and the weapon set to M4. Mission 2 is logged as Level_1, its zero-based
        // index, followed by hiding the banner.
        MainGameInfo.health = 12f;
        MainGameInfo.levelFail = true;
        MainGameInfo.currentWeaponType = WeaponType.Ak47;
        Play.Run("click OnPlayButtonPressed", "show", "click OnMission_2", "show");
        Assert.Equal(100f, MainGameInfo.health);
        Assert.False(MainGameInfo.levelFail);
        Assert.Equal(WeaponType.M4, MainGameInfo.currentWeaponType);
        Assert.Contains("ConsoliAds.LogScreen(Level_1)\nConsoliAds.hideAdmobBanner()", Play.Output.ToString().Replace("\r", ""));
        Assert.Contains("scene 4", Play.Show());
    }
}
