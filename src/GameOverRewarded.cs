/*
 * Runs the rewarded-ad offer on the game-over screen. ShowRewardedLevel plays an ad from the
 * shared RewardedVideoAdTest instance when one is loaded. Once that instance reports the reward
 * earned, GiveRewardLevel swaps the fail panel for the complete panel, saves progress and loads
 * build index 11. Either method shows noAdsPanel when its flag is false.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameOverRewarded : MonoBehaviour
{
    public GameObject rewardedPanel;
    public GameObject noAdsPanel;
    public GameObject levelComplete, levelFail;



    void Start()
    {
        
    }

    public void HideRewarded()
    {
        rewardedPanel.SetActive(false);
    }

    public void ShowRewardedLevel()
    {
        if (RewardedVideoAdTest.instance.isLoaded == true)
        {
            // Tags the reward as coming from this screen before the ad plays; the levels screen
            // uses 2.
            _DataManager.rewardValue = 3;
            RewardedVideoAdTest.instance.ShowRewardedVideo();
            RewardedVideoAdTest.instance.LoadRewardedVideo();
            RewardedVideoAdTest.instance.isLoaded = false;
        }
        else
        {
            noAdsPanel.SetActive(true);
        }
    }

    public void GiveRewardLevel()
    {
        if (RewardedVideoAdTest.instance.isRewardEarned == true)
        {
            levelFail.SetActive(false);
            levelComplete.SetActive(true);
            // Counts the failed level as passed, e.g. failing at build index 4 saves opl 5 unless opl is higher.
            PlayerPrefs.SetInt("opl", System.Math.Max(PlayerPrefs.GetInt("opl"), SceneManager.GetActiveScene().buildIndex + 1));
            RewardedVideoAdTest.instance.isRewardEarned = false;
            SceneManager.LoadScene(11);
        }
        else
        {
            noAdsPanel.SetActive(true);
        }
    }

    public void DisableNoAds()
    {
        noAdsPanel.SetActive(false);
    }
}
