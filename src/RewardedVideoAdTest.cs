using UnityEngine;
using AudienceNetwork;

public class RewardedVideoAdTest : MonoBehaviour
{
    public static RewardedVideoAdTest instance;
    // A video is loaded and can be shown.
    public bool isLoaded;
    // A video was watched to its end and its reward not yet given.
    public bool isRewardEarned;
    RewardedVideoAd rewardedVideoAd;

    void Awake()
    {
        // One object lives through scene loads, so a video loaded at level select can be shown at game over.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadRewardedVideo()
    {
        rewardedVideoAd = new RewardedVideoAd("rewarded");
        rewardedVideoAd.AdDidLoad = delegate () { isLoaded = true; };
        rewardedVideoAd.AdDidComplete = VideoCompleted;
        rewardedVideoAd.LoadAd();
    }

    public void ShowRewardedVideo()
    {
        rewardedVideoAd.Show();
    }

    void VideoCompleted()
    {
        isRewardEarned = true;
        // rewardValue names the screen that asked for the video: 2 level select, 3 game over.
        if (_DataManager.rewardValue == 2)
        {
            FindObjectOfType<LevelsSceneScript>().GiveRewardLevel();
        }
        else if (_DataManager.rewardValue == 3)
        {
            FindObjectOfType<GameOverRewarded>().GiveRewardLevel();
        }
    }
}
