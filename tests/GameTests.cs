using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the start's scenes from a fresh engine state and taps as the start does.
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        UIScript.Counter = 0;
        _DataManager.rewardValue = 0;
        RewardedVideoAdTest.instance = null;
        Advertisement.ready = true;
        Console.SetOut(log);
        Scenes.Boot();
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void LevelSelectShowsLocksAndTheBadgeOnTheNextLevel()
    {
        PlayerPrefs.SetInt("opl", 3);
        Application.LoadLevel(Application.loadedLevel);
        Scenes.Tap("wait 0.1");

        Assert.Equal("[LevelsScene] opl=3 TotalScore=0 timeScale=1 volume=1 | Rewarded video, Level 1, Level 2, Level 3, "
            + "Level 4, Level 4/Lock, Level 4/Ad unlock, Level 5, Level 5/Lock, Level 6, Level 6/Lock, Level 7, Level 7/Lock, "
            + "Level 8, Level 8/Lock, Level 9, Level 9/Lock, Level 10, Level 10/Lock, Level select, ButtonSound", Scenes.Status());
    }
}
