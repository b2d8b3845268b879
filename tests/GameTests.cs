/*
 * xUnit tests drive the game through Scenes.Tap and check console output, PlayerPrefs,
 * Time.timeScale and which objects are active. The constructor resets the statics that Engine.Boot
 * leaves alone: UIScript.Counter, _DataManager.rewardValue, the kept rewarded-video instance and
 * Unity Ads readiness. It then sends console output into a buffer and boots into LevelsScene. Run
 * empties that buffer and returns only what its taps printed. Because all of this state is static,
 * the assembly turns off parallel test runs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the start's scenes from a fresh engine state and taps as the start does.
public class GameTests
{
    /// <summary>
    /// All console output of a test lands here; Run empties it first, so log.ToString() afterwards
    /// holds everything printed since the last Run began.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        UIScript.Counter = 0;
        _DataManager.rewardValue = 0;
        // Boot drops every object but not this static, which would still point at the old kept
        // copy and make the new scene's RewardedVideoAdTest destroy itself in Awake.
        RewardedVideoAdTest.instance = null;
        Advertisement.ready = true;
        Console.SetOut(log);
        Scenes.Boot();
    }

    string Run(params string[] taps)
    {
        log.GetStringBuilder().Clear();
        foreach (var tap in taps)
            Scenes.Tap(tap);
        return log.ToString();
    }

    static bool Shown(string name) => GameObject.Find(name) != null;

    static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();

    static void ReloadLevelSelect(int opl)
    {
        PlayerPrefs.SetInt("opl", opl);
        // Index 11 is LevelsScene; the load happens at the end of the frame below, and in that
        // same frame Start reads the new opl.
        Application.LoadLevel(11);
        Engine.Frame();
    }

    // A missing opl reads as 0; the badge shows on the next level only.
    [Fact]
    public void LevelSelectShowsLocksAndTheBadgeOnTheNextLevel()
    {
        Assert.Contains("Level 1, Level 1/Lock, Level 1/Ad unlock, Level 2, Level 2/Lock, Level 3", Scenes.Status());
        ReloadLevelSelect(3);
        // With opl 3, Level 3 shows no lock and the badge moves to Level 4, one past opl.
        Assert.Contains("Level 3, Level 4, Level 4/Lock, Level 4/Ad unlock, Level 5, Level 5/Lock, Level 6", Scenes.Status());
    }

    [Fact]
    public void TappingALevelLoadsItWhenOpenAndOffersAVideoWhenLocked()
    {
        // With opl 0, Level 2 is locked, so tapping it offers the video instead of loading the
        // level.
        Run("LevelsSceneScript.RedirectLevel 2");
        Assert.True(Shown("Rewarded panel"));
        Run("LevelsSceneScript.HideRewarded");
        Assert.False(Shown("Rewarded panel"));
        ReloadLevelSelect(2);
        // The Loading object is taken before the tap: loading Level 2 destroys it, so Find could
        // no longer reach it, but the reference still shows the state it was left in.
        var loading = Find<LevelsSceneScript>().Loading;
        Run("LevelsSceneScript.RedirectLevel 2");
        Assert.Equal(2, Engine.scene);
        Assert.True(loading.activeSelf);
    }

    [Fact]
    public void LevelButtonPlaysItsSoundAndLoadsItsLevel()
    {
        var loading = Find<LevelsSceneScript>().Loading;
        Assert.Contains("Sound: ButtonSound", Run("LevelsSceneScript.Level7"));
        Assert.Equal(7, Engine.scene);
        Assert.True(loading.activeSelf);
    }

    [Fact]
    public void BackShowsAnAdAndLoadsTheMainMenu()
    {
        Assert.Contains("Unity Ads: ad shown", Run("LevelsSceneScript.Back"));
        Assert.Equal(0, Engine.scene);
    }

    // A missing opl counts as 1 when the video's reward is given; one video unlocks one level.
    [Fact]
    public void RewardedVideoAtLevelSelectUnlocksOneLevel()
    {
        // The stub's video is ready and watched at once, so this single tap loads, plays and
        // rewards: a missing opl counts as 1 and becomes 2.
        Run("LevelsSceneScript.ShowRewardedLevel");
        Assert.Equal(2, PlayerPrefs.GetInt("opl"));
        Assert.Contains("Level 2, Level 3, Level 3/Lock, Level 3/Ad unlock", Scenes.Status());
        // Giving the reward again without a new video leaves opl at 2 and opens the no-ads panel
        // instead.
        Run("LevelsSceneScript.GiveRewardLevel");
        Assert.Equal(2, PlayerPrefs.GetInt("opl"));
        Assert.True(Shown("No ads panel"));
        Run("LevelsSceneScript.DisableNoAds");
        Assert.False(Shown("No ads panel"));
    }

    // The video preloaded at level select is shown at game over.
    [Fact]
    public void RewardedVideoAtGameOverPassesTheLevel()
    {
        Run("LevelsSceneScript.Level4", "UIScript.Dia_Failed");
        // This is the copy kept from level select; the level's own copy destroyed itself in Awake.
        Assert.True(Shown("Rewarded video"));
        var reward = Find<GameOverRewarded>();
        Run("GameOverRewarded.ShowRewardedLevel");
        Assert.True(reward.levelComplete.activeSelf && !reward.levelFail.activeSelf);
        Run("LevelsSceneScript.Level2", "UIScript.Dia_Failed", "GameOverRewarded.ShowRewardedLevel");
        // The 5 comes from passing Level 4. Passing Level 2 afterwards does not lower it, and the
        // game returns to level select.
        Assert.Equal(5, PlayerPrefs.GetInt("opl"));
        Assert.Equal(11, Engine.scene);
    }

    [Fact]
    public void NoLoadedOrWatchedVideoShowsTheNoAdsPanel()
    {
        RewardedVideoAdTest.instance.isLoaded = false;
        Run("LevelsSceneScript.ShowRewardedLevel");
        Assert.True(Shown("No ads panel"));
        // Level 3 loads from its own button even with opl 0. Without a video, its game-over reward
        // also falls back to the no-ads panel.
        Run("LevelsSceneScript.Level3", "GameOverRewarded.ShowRewardedLevel");
        Assert.True(Shown("No ads panel"));
        Run("GameOverRewarded.DisableNoAds", "GameOverRewarded.GiveRewardLevel");
        Assert.True(Shown("No ads panel"));
        Assert.Equal(3, Engine.scene);
        Assert.Equal(0, PlayerPrefs.GetInt("opl"));
    }

    [Fact]
    public void LevelStartsFrozenUnderTheObjectiveUntilOk()
    {
        Run("LevelsSceneScript.Level1");
        Assert.Contains("Unity Ads: gdpr consent=true", log.ToString());
        Assert.True(Time.timeScale == 0 && Shown("Objective") && GameManager.Instance.Sounds == 1);
        Run("UIScript.BtnOk");
        Assert.True(Time.timeScale == 1 && !Shown("Objective") && Find<vThirdPersonInput>().enabled);
    }

    [Fact]
    public void EscapeDoesWhatOkDoes()
    {
        Run("LevelsSceneScript.Level1", "key Escape");
        Assert.True(Time.timeScale == 1 && !Shown("Objective") && Find<vThirdPersonInput>().enabled);
    }

    // Cache cleared on the first success only.
    [Fact]
    public void SuccessAddsTheScoreAndUnlocksTheNextLevel()
    {
        Run("LevelsSceneScript.Level3", "UIScript.BtnOk");
        Assert.Contains("Cache cleared", Run("UIScript.Dia_Success"));
        Assert.True(Shown("Success dialog") && !Shown("Pause button") && PlayerPrefs.GetInt("opl") == 4);
        PlayerPrefs.SetInt("opl", 6);
        Assert.DoesNotContain("Cache cleared", Run("UIScript.Dia_Success"));
        Assert.Equal(200, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(6, PlayerPrefs.GetInt("opl"));
    }

    [Fact]
    public void FailureShowsItsDialogAndVibratesOnlyTheFirstTime()
    {
        // One frame for the FailFunction tap plus 38 more leaves the dialog hidden; the 40th
        // frame, 4 s of game time, brings it up.
        Run("LevelsSceneScript.Level3", "UIScript.BtnOk", "UIScript.FailFunction", "wait 3.8");
        Assert.False(Shown("Failed dialog"));
        Assert.Contains("Vibrate", Run("wait 0.1"));
        Assert.True(Time.timeScale == 0 && Shown("Failed dialog"));
        Run("UIScript.BtnOk");
        Assert.DoesNotContain("Vibrate", Run("UIScript.Dia_Failed"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseFreezesAndResumeRestores()
    {
        Run("LevelsSceneScript.Level3", "UIScript.BtnOk", "UIScript.Btn_Paused");
        Assert.True(Time.timeScale == 0 && Shown("Pause dialog"));
        Run("UIScript.Btn_Resume");
        Assert.True(Time.timeScale == 1 && !Shown("Pause dialog"));
    }

    // Invoke counts scaled time, so a frozen level keeps the message up.
    [Fact]
    public void MessageHidesTwoSecondsOfGameTimeLater()
    {
        Run("LevelsSceneScript.Level3", "UIScript.ShowMessage Find the key", "wait 5");
        Assert.Contains("Message/Text \"Find the key\"", Scenes.Status());
        // The message was scheduled while timeScale was 0, so the five seconds added nothing.
        // BtnOk's frame adds 0.1 and 1.8 more make 1.9, one frame short of the 2 s due.
        Run("UIScript.BtnOk", "wait 1.8");
        Assert.True(Shown("Message"));
        Run("wait 0.1");
        Assert.False(Shown("Message"));
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        Run("LevelsSceneScript.Level3", "UIScript.SoundsBtn");
        Assert.Matches("volume=0 .*Sound button \\(Sound off\\)", Scenes.Status());
        Run("UIScript.SoundsBtn");
        Assert.Matches("volume=1 .*Sound button \\(Sound on\\)", Scenes.Status());
    }

    // AdMob when Unity Ads is not ready, AdMob, the InterstitialAdTest ad, then Unity Ads; Restart reloads the level.
    [Fact]
    public void LeavingALevelRotatesTheAdNetworks()
    {
        var shown = new[] { "AdMob", "AdMob", "Audience Network", "Unity Ads" };
        var leave = new[] { "UIScript.BtnLevels", "UIScript.Btn_Next", "UIScript.BtnLevels", "UIScript.Btn_Restart" };
        for (var i = 0; i < 4; i++)
        {
            Advertisement.ready = i == 3;
            Run("LevelsSceneScript.Level3");
            // StartsWith requires the ad line to be the first thing the leaving tap prints.
            Assert.StartsWith(shown[i], Run(leave[i]));
            Assert.Equal(i == 3 ? 3 : 11, Engine.scene);
        }
    }

    [Fact]
    public void MainMenuButtonShowsAnAdAndLoadsTheMainMenu()
    {
        Run("LevelsSceneScript.Level3");
        Assert.Contains("Unity Ads: ad shown", Run("UIScript.Btn_MainMenu"));
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void LoadingShowsTheBarFullAtNinetyPercentThenTheLevel()
    {
        // Load progress climbs 0.3 a frame, so after the tap's frame and two more it sits at 0.9
        // and the bar reads full; the next frame activates the scene.
        Run("LevelsSceneScript.Level3", "UIScript.LoadTheLevel 5", "wait 0.2");
        Assert.Contains("Loading screen, Progress bar =1", Scenes.Status());
        Run("wait 0.1");
        Assert.Equal(5, Engine.scene);
    }
}
