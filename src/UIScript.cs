/*
 * Drives the in-level interface: the objective, pause, success, failed and message panels, the
 * sound toggle, ad display and scene changes. Start freezes time behind the objective panel, and
 * BtnOk or the Escape key resumes play and hands input back to the player. The buttons that leave
 * or restart a level share the static Counter, which rotates through three ad sources before each
 * scene load. Success and failure write progress to PlayerPrefs, and LoadTheLevel fills a progress
 * bar while a scene loads asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;


using UnityEngine.Audio;

public class UIScript : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by every instance and keeps its value across scene loads.
    /// Btn_Restart, Btn_Next and BtnLevels all advance it through 0, 1 and 2.
    /// </summary>
    public static int Counter;
		
    private int successCounter;
    private int failedCounter;
    public int score;
    public GameObject btn_pause;
    public GameObject objective;
    public GameObject objective2;
    public GameObject dia_pause;
    public GameObject dia_success;
    public GameObject dia_failed;
    public GameObject dia_message;
    public Text messageText;

    AsyncOperation ao;
    public GameObject loadingScreenBG;
    public Slider progresBar;

    Camera mainCam;
    public bool showCam = true;
    /// <summary>
    /// A value of 2 means the next SoundsBtn press mutes, and 1 means it unmutes. Start sets 2 to
    /// match Sounds = 1.
    /// </summary>
    int soundState;
    public GameObject SoundBtnImg;
    public Sprite sp1;
    public Sprite sp2;
    InterstitialAdTest iad;


    public void Start()
 {
        var metaData = new MetaData("gdpr");
        metaData.Set("consent", "true");
        Advertisement.SetMetaData(metaData);

        soundState = 2;
        GameManager.Instance.Sounds = 1;
        // Time stays frozen until BtnOk or BtnOk2 sets timeScale back to 1.
        Time.timeScale = 0;
        loadingScreenBG.SetActive(false);



        // Preloaded here so an interstitial is ready by the time Counter reaches 2.
        iad = FindObjectOfType<InterstitialAdTest>();
        iad.LoadInterstitial();
        objective.SetActive(true);

    }




    void Update()
    {
       // Escape dismisses the objective like its OK button, but only while the pause and failed
       // dialogs are hidden.
       if(Input.GetKeyDown(KeyCode.Escape) && !dia_pause.activeSelf && !dia_failed.activeSelf)
        {
            BtnOk();
        }
   

        // Volume is reapplied every frame from Sounds, so SoundsBtn only has to change that value.
        // Any value other than 0 or 1 leaves the volume as it is.
        if (GameManager.Instance.Sounds == 0)
        {
            AudioListener.volume = 0;
        }
        else if (GameManager.Instance.Sounds == 1)
        {
            AudioListener.volume = 1;

        }

    }

    public void Dia_Success()
    {
        btn_pause.SetActive(false);
        dia_success.SetActive(true);

        // Each call adds score to the stored total, so a second call adds it again.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") + score);
        // Unlocks the next level by build index; finishing build index 3 stores 4 unless opl is higher.
        PlayerPrefs.SetInt("opl", System.Math.Max(PlayerPrefs.GetInt("opl"), SceneManager.GetActiveScene().buildIndex + 1));

        // successCounter limits cache clearing to the first success.
        if (successCounter == 0)
        {
            Caching.ClearCache();
            successCounter = 1;
        }
    }

    public void Dia_Failed()
    {
        // failedCounter makes the dialog and vibration happen only on the first failure.
        if (failedCounter == 0)
        {
            Time.timeScale = 0;
            dia_failed.SetActive(true);
            Handheld.Vibrate();
        }

        // The cache is cleared on every call, even though the dialog is only shown once.
        Caching.ClearCache();
        failedCounter = 1;
    }

    public void Dia_Paused()
    {
        Time.timeScale = 0;
        dia_pause.SetActive(true);
    }

    public void ShowMessage(string msgText)
    {
        messageText.text = msgText;
        dia_message.SetActive(true);
        // Invoke runs on scaled time, so while timeScale is 0 the message stays up until time
        // resumes.
        Invoke("HideMessageBox", 2);
    }

    void HideMessageBox()
    {
        dia_message.SetActive(false);
    }


    public void Btn_MainMenu()
    {
        StartCoroutine(ShowAd());
        Application.LoadLevel("MainMenu");
    }

    public void Btn_Paused()
    {
        Dia_Paused();
    }

    public void Btn_Restart()
    {
        // Counter 0 uses Unity Ads if one is ready and the Admob object otherwise. Counter 1
        // always uses Admob, and Counter 2 uses iad and wraps back to 0. For example, three
        // restarts show Unity or Admob, then Admob, then iad.
        if(Counter == 0)
        {
            if (Advertisement.IsReady())
            {
                StartCoroutine(ShowAd());
            }
            else
            {
                GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
            }

            Counter++;
        }
        else if(Counter == 1)
        {
            GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
            Counter++;
        }
        else if(Counter == 2)
        {
            iad.ShowInterstitial();
            // Loads the next interstitial right after showing one, so it is ready on the next
            // wrap.
            iad.LoadInterstitial();
            Counter = 0;
        }

      Time.timeScale = 1;
      Application.LoadLevel(Application.loadedLevel);

    
    }

  

    public void Btn_Resume()
    {
        Time.timeScale = 1;
        dia_pause.SetActive(false);
    }



    public void SoundsBtn()
    {

        // Trace from the start: state 2 selects sp2, mutes, sets 0, then the increment makes it 1.
        // The next press selects sp1, unmutes, skips the second branch, and the increment makes it
        // 2.
        if (soundState == 1)
        {
            SoundBtnImg.GetComponent<Image>().sprite = sp1;
            GameManager.Instance.Sounds = 1;
        }
        if (soundState == 2)
        {
            SoundBtnImg.GetComponent<Image>().sprite = sp2;
            GameManager.Instance.Sounds = 0;
            soundState = 0;

        }
        soundState++;
    }

    public void Btn_Next()
    {
        if(Counter == 0)
        {
            if (Advertisement.IsReady())
            {
                StartCoroutine(ShowAd());
            }
            else
            {
                GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
            }

            Counter++;
        }
        else if(Counter == 1)
        {
            GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
            Counter++;
   
        }
        else if(Counter == 2)
        {
            iad.ShowInterstitial();
            iad.LoadInterstitial();
          
            Counter = 0;
        }

        Time.timeScale = 1;
        Application.LoadLevel("LevelsScene");


    }

    public void BtnOk()
    {
        Time.timeScale = 1;
        objective.SetActive(false);
        // Needs an object tagged Player that carries a vThirdPersonInput component.
        GameObject.FindGameObjectWithTag("Player").GetComponent<vThirdPersonInput>().enabled = true;

    }

    public void BtnOk2()
    {
        Time.timeScale = 1;
        objective2.SetActive(false);
        GameObject.FindGameObjectWithTag("Player").GetComponent<vThirdPersonInput>().enabled = true;

    }

    public void BtnLevels()
    {
      
        if (Counter == 0)
        {
            if (Advertisement.IsReady())
            {
                StartCoroutine(ShowAd());
            }
            else
            {
                GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
            }


            Counter++;
        }
        else if (Counter == 1)
        {
            GameObject.FindGameObjectWithTag("Admob").GetComponent<AdmobAds>().ShowInterstitial();
            Counter++;

        }
        else if (Counter == 2)
        {
            iad.ShowInterstitial();
            iad.LoadInterstitial();
        
            Counter = 0;
        }

       Time.timeScale = 1;
        Application.LoadLevel("LevelsScene");
    }
    public void LoadTheLevel(int levelIndex)
    {
        loadingScreenBG.SetActive(true);
        progresBar.gameObject.SetActive(true);
        StartCoroutine(LoadLevelWithRealProgressBar(levelIndex));
    }

    IEnumerator LoadLevelWithRealProgressBar(int levelIndex)
    {
        ao = SceneManager.LoadSceneAsync(levelIndex);
        ao.allowSceneActivation = true;

        while (!ao.isDone)
        {

            progresBar.value = ao.progress;

            // Async loading reports at most 0.9 until the scene activates, so the bar is snapped
            // to full at that point.
            if (ao.progress == 0.9f)
            {
                progresBar.value = 1f;
            }

            yield return null;
        }


    }

     public void FailFunction()
    {
        // The four-second delay counts scaled time, so pausing also delays the failed dialog.
        Invoke("FailFunction2", 4f);
    }

    public void FailFunction2()
    {
        Dia_Failed();
    }

    IEnumerator ShowAd()
    {
        // Polls every frame with no timeout until Unity Ads reports ready, then shows the ad.
        while (!Advertisement.IsReady())
        {
            yield return null;
        }

        Advertisement.Show();

    }

}
