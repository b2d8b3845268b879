/*
 * Drives the level-select screen: it preloads a rewarded ad, opens levels by build index, and
 * offers an ad to unlock the next level. RedirectLevel reads the lock state that each
 * LevelLockingCheck set in its own Start, so clicks rely on those Start calls having run. A locked
 * pick opens rewardedPanel instead of loading.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class LevelsSceneScript : MonoBehaviour
{
    public static int Counter;
    public bool isLevelLocked;

    /// <summary>
    /// Indexed from 0 while level numbers start at 1, so entry N-1 must carry the LevelLockingCheck
    /// for level N.
    /// </summary>
    public GameObject[] levels;

    public GameObject Loading;
    public GameObject rewardedPanel;
    public GameObject noAdsPanel;
    void Start()
    {
        // Time.timeScale persists across scenes, so this resets it to normal speed on arrival.
        Time.timeScale = 1f;
        RewardedVideoAdTest.instance.LoadRewardedVideo();
    }

    void Update()
    {

        Debug.Log("Current level is  " + PlayerPrefs.GetInt("opl"));

    }

    public void RedirectLevel(int levelValue)
    {
        // Example: levelValue 3 checks levels[2] and, if it is unlocked, loads build index 3, so
        // level numbers must match build indices.
        if (!levels[levelValue - 1].GetComponent<LevelLockingCheck>().isCurrentLevelLocked)
        {
            Application.LoadLevel(levelValue);
            Loading.SetActive(true);

        }
        else
        {
            rewardedPanel.SetActive(true);
        }
    }

    public void HideRewarded()
    {
        rewardedPanel.SetActive(false);
    }

    /// <summary>
    /// Level1 to Level10 skip the lock check and load build indices 1 to 10 directly; each one
    /// needs a scene object named ButtonSound with an AudioSource.
    /// </summary>
    public void Level1()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(1);
        Loading.SetActive(true);
    }

    public void Level2()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(2);
        Loading.SetActive(true);
    }

    public void Level3()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(3);
        Loading.SetActive(true);
    }

    public void Level4()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(4);
        Loading.SetActive(true);
    }

    public void Level5()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(5);
        Loading.SetActive(true);
    }

    public void Level6()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(6);
        Loading.SetActive(true);
    }

    public void Level7()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(7);
        Loading.SetActive(true);
    }

    public void Level8()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(8);
        Loading.SetActive(true);
    }

    public void Level9()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(9);
        Loading.SetActive(true);
    }

    public void Level10()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
        Application.LoadLevel(10);
        Loading.SetActive(true);
    }

    public void Back()
    {
        Application.LoadLevel("MainMenu");
        Loading.SetActive(true);
        // Shows a non-rewarded ad while the main menu loads.
        Advertisement.Show();
    }

    public void ShowRewardedLevel()
    {
        if (RewardedVideoAdTest.instance.isLoaded == true)
        {
            _DataManager.rewardValue = 2;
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
            // Unlocks one more level and reads a missing key as 1, so fresh progress becomes 2 and
            // a saved 4 becomes 5.
            PlayerPrefs.SetInt("opl", PlayerPrefs.GetInt("opl", 1) + 1);
            RewardedVideoAdTest.instance.isRewardEarned = false;
            // Reloading the current scene reruns every LevelLockingCheck.Start, so the buttons
            // show the new opl.
            Application.LoadLevel(Application.loadedLevel);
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
