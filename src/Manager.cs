/*
 * Runs one gameplay scene: it picks the active level from a 1-based level number, schedules the
 * first customer prompts, and finishes the level with a complete or fail screen that freezes time
 * and pauses audio. Many per-level inspector arrays are indexed by LevelNum - 1 and must line up.
 * Orders are counted through PingOnEachOrderPlacement, and a coroutine started by OrderPlacing
 * completes the level once the count for the level is reached. Rewarded videos share one
 * completion handler, and curReward must be set before a video is shown so that RewardFunction
 * grants the right reward. Next, restart and skip reload the same scene, and Global.Level tells
 * the reloaded scene which level to run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour {

    /// <summary>
    /// Holds the first Manager that wakes, so other scripts can reach it statically.
    /// </summary>
    public static Manager manager;

    /// <summary>
    /// Selects what RewardFunction grants when a rewarded video completes.
    /// </summary>
    public enum RewardType
    {
        AddCustomerWaitTime,
        ResumeLevel
    }

    /// <summary>
    /// 1-based; left at 0 in the scene so that Start takes it from Global.Level.
    /// </summary>
    public int LevelNum;
    public GameObject[] levels;
    public GameObject[] LevelOns;
    /// <summary>
    /// Per-level arrays are indexed by LevelNum - 1, so element 0 belongs to level 1.
    /// </summary>
    public int[] LevelTime;
    public int[] LevelRewardedTime;
    public GameObject ObjectivePenal;
    public GameObject PausePenal, LevelCompletePenal, LevelFailPenal, RateUsPenal, NotePanel;
    public GameObject loading, WaitMoreTimeDlg;
    public AudioClip levelCompleteSound, levelFailSound ;
    public AudioSource source;
    public bool LevelCompSoundPlay;
    public AudioClip buttonClickSound;
    public GameObject nextLevelBtn;
    public AudioSource GamePlayMusic;
    public Sprite volOn, volOff;
    public Button Volume;
    public GameObject vidNotPanel;
    public GameObject[] pauseVidBtns;
    public GameObject[] failVidBtns;
    public GameObject ResumePanel;
    public Image resumeLoading;
    public bool GPED;
    public GameObject DirectionalLight;
    public Order[] LevelOrders;
    public int[] OrdersCountLevelwise;
    public int OrderPlacementCount;
    public GameObject OrderPlace;
    public AudioClip customerBell;
    public Greyman.OffScreenIndicator[] LevelWiseIndicators;
    public Greyman.OffScreenIndicator offScnInd;
    public Transform menu;
    public GameObject Tutorial;
    public Transform generalOrderPlacingPositions;
    public Image watchVideoCountDownCircle;

    public RewardType curReward;

    /// <summary>
    /// Kept so that cancelling the offer or taking its reward can stop the countdown.
    /// </summary>
    private Coroutine WatchVideoToWaitMore;
    private bool oneTime;
    /// <summary>
    /// Filled by Pause or obj and later read by Resume or OK, so those two only work after one of
    /// the first two has run.
    /// </summary>
    private AudioSource[] audioSources;


	void Awake () {
        // A second Manager never replaces the first one.
        if (manager == null)
        {
            manager = this;
        }
	}


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed Manager from
    /// receiving rewards.
    /// </summary>
    private void OnEnable()
    {
        // Subscripe to listen when the video is completed and we should receive our reward:
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardFunction;
    }
    private void OnDisable()
    {
        // Unsubscripe to listen when the video is completed and we should receive our reward:
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardFunction;

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:GamePlay_Screen:Close", LevelNum);
       
    }

    // Use this for initialization
    void Start () {
        // Quality 0 turns the directional light off and uses white ambient light; 1 and 2 turn it
        // on; any other value leaves the scene as it is.
        if (PlayerPrefs.GetInt("Quality") == 0)
        {
            DirectionalLight.SetActive(false);
            RenderSettings.ambientLight = Color.white;
        }
        else if (PlayerPrefs.GetInt("Quality") == 1)
        {
            DirectionalLight.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Quality") == 2)
        {
            DirectionalLight.SetActive(true);
        }
        GPED = false;

        Time.timeScale = 1;
        if (GamePlayMusic)
        {
            GamePlayMusic.Play();
        }
        LevelCompSoundPlay = false;
        // Example: LevelNum 0 and Global.Level 3 give level 3, so LevelOns[2] is turned on.
        if (LevelNum==0)
        {
            LevelNum = Global.Level;
        }
        LevelOns[LevelNum - 1].SetActive(true);
       
        // If there are fewer indicators than levels, offScnInd keeps the value set in the
        // inspector.
        if (LevelNum <= LevelWiseIndicators.Length)
            offScnInd = LevelWiseIndicators[LevelNum - 1];
        



        // Only whether the key exists matters, so the tutorial is shown once per device.
        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            
            Tutorial.SetActive(true);
            PlayerPrefs.SetString("Tutorial", "Shown");
        }
        
        
        // Invoke runs on scaled time, so a pause delays these prompts. The menu indicator comes at
        // 2 s and the customer call at 3 s.
        Invoke("CustomerCall", 3f);
        Invoke("MenuIndicator", 2f);
            

        source = GetComponent<AudioSource>();

        // Volume defaults to on the first time the game runs.
        if (!PlayerPrefs.HasKey("Volume"))
        {
            PlayerPrefs.SetInt("Volume", 1);


        }
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Volume.GetComponent<Image>().sprite = volOff;

            Global.SoundOff();

        }

        if (Application.platform == RuntimePlatform.Android)
        {
            string id = PlayerPrefs.GetInt("RemoveAds").ToString();
            
        }



        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Progression_Normal:Level_(" + LevelNum + "):Level_(" + LevelNum + ")_Started", 0);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:GamePlay_Screen:Open", LevelNum);
        ConsoliAds.Instance.LoadRewarded(6);
    }

    

    public void ShowWatchVideoDlgToWaitMore()
    {
        // Gives the player 8 seconds to accept, after the 4-second delay and the slide-in.
        WatchVideoToWaitMore = StartCoroutine(WatchVideoCountDown(8));

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:GamePlay_Screen:Watch_Video_To_AddMore_Wait_To_Customer_Offer", LevelNum);
    }
    

    /// <summary>
    /// The dialog is shown after 4 scaled seconds and slid in. The circle then drains for duration
    /// seconds, with fill = 1 - t/duration, so at t = 2 of 8 it shows 0.75. After that the dialog
    /// slides out and hides, and the offer is logged as not taken.
    /// </summary>
    IEnumerator WatchVideoCountDown(float duration)
    {
        yield return new WaitForSeconds(4);
        WaitMoreTimeDlg.SetActive(true);

        var tween = WaitMoreTimeDlg.GetComponentInChildren<TweenPosition>();
        tween.PlayForward();

        yield return new WaitForSeconds(tween.duration);

        float t = 0;
        while (t < duration)
        {

            watchVideoCountDownCircle.fillAmount = 1 - ( t / duration);
            t += Time.deltaTime;
            // Yielding null moves the countdown forward once per frame. Because deltaTime is
            // scaled, the countdown stops while time is frozen.
            yield return null;
        }

            

        tween.PlayReverse();
        yield return new WaitForSeconds(tween.duration);
            WaitMoreTimeDlg.SetActive(false);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:GamePlay_Screen:Watch_Video_To_AddMore_Wait_To_Customer_Offer_Not_Availed", LevelNum);
    }


    public void WatchVideoToAddCustomerWaitTime()
    {
        // Must be set before the video is shown, because the completion handler only reads this
        // field.
        curReward = RewardType.AddCustomerWaitTime;
        ConsoliAds.Instance.ShowRewardedVideo(6);
    }

    public void CencelVideoToAddCustomerWaitTime()
    {
        StopCoroutine(WatchVideoToWaitMore);
        WaitMoreTimeDlg.SetActive(false);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:GamePlay_Screen:Watch_Video_To_AddMore_Wait_To_Customer_Offer_Cencel", LevelNum);
    }

    /// <summary>
    /// Grants the current reward directly, without a video.
    /// </summary>
    public void SelfCallReward()
    {
        RewardFunction();
    }

    public void RewardFunction()
    {
        // This method will only be called if the Rewarded video was completed fully:
        Debug.Log("Called");
        // The same completion event serves both rewards, so the branch depends only on the last
        // curReward set.
        switch (curReward)
        {
            
            case RewardType.AddCustomerWaitTime:
                Debug.Log("Case");


                StopCoroutine(WatchVideoToWaitMore);
                WaitMoreTimeDlg.SetActive(false);

                // Sets the level's timer to that level's rewarded time through TimeController.
                TimeController.Instance.SetLevelTime(LevelRewardedTime[LevelNum - 1]);

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:GamePlay_Screen:Watch_Video_To_AddMore_Wait_To_Customer_Offer_Reward_Taken", LevelNum);
                break;
            case RewardType.ResumeLevel:
                ResumeLevel();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Unfreezes time and applies the same show-once tutorial check that Start uses.
    /// </summary>
    public void NoteOk()
    {
        NotePanel.SetActive(false);
        Time.timeScale = 1;
        if(!PlayerPrefs.HasKey("Tutorial"))
        {
            
            Tutorial.SetActive(true);
            PlayerPrefs.SetString("Tutorial", "Shown");
        }

    }
    public void MenuIndicator()
    {
        // The type id 0 is the same one that MenuPicked later uses.
        offScnInd.AddIndicator(menu, 0);
    }
    public void MenuPicked()
    {
        // Moves the single indicator from the menu to the first order placement child.
        AddIndicatorTarget(OrderPlace.transform.GetChild(0), 0);
    }
    public void CustomerCall()
    {
        WarningText.warning.ShowWarning("Customer Here", 2f);
        source.PlayOneShot(customerBell);
        Dialogue.DLG.UpdateDlg("Pick Up Menu & Take Order From Customer.");
    }
    public void SpawnLevelManager(float delay)
    {
        // Invoke runs on scaled time, so the level does not appear while time is frozen.
        Invoke("SpawnInvoke", delay);
    }
    public void SpawnInvoke()
    {
        // A level number outside the levels array does nothing.
        if (LevelNum > 0 && LevelNum <= levels.Length)
        {
            levels[LevelNum - 1].SetActive(true);
        }
    }
    public void OrderPlacing()
    {
        // Takes the child at index LevelNum, so child 0 is never chosen here. MenuPicked uses that
        // one.
        Transform orderPlacementTransform = OrderPlace.transform.GetChild(LevelNum);
        orderPlacementTransform.gameObject.SetActive(true);
        ChoppingIndicatorTrack.track.OrderPlacement = orderPlacementTransform;
        generalOrderPlacingPositions = orderPlacementTransform;

        // Completion is driven by the delivered-order count, not by a timer.
        StartCoroutine(CheckAllOrdersDelivered());
    }
    public void PingOnEachOrderPlacement()
    {
        // Each call counts one placed order toward OrdersCountLevelwise for the current level.
        OrderPlacementCount++;

       
    }

    IEnumerator CheckAllOrdersDelivered()
    {
        // Checks each frame. Example: with OrdersCountLevelwise[1] = 3 on level 2, the third ping
        // completes the level after 1 second.
        yield return new WaitUntil(()=>OrderPlacementCount >= OrdersCountLevelwise[LevelNum - 1]);
        LevelComplete(1);

    }

    /// <summary>
    /// Brings play back after a resume: music on, time running, GPED cleared and the resume panel
    /// hidden.
    /// </summary>
    public void checking()
    {
        GamePlayMusic.Play();
        Time.timeScale = 1;
        GPED = false;
        ResumePanel.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        // Update still runs at timeScale 0, so the complete sound plays again whenever source goes
        // idle. It keeps repeating until a scene change or a method that stops source.
        if (LevelCompSoundPlay)
        {
            if (!source.isPlaying)
            {
                source.PlayOneShot(levelCompleteSound);
            }
        }
    }
    public void WatchVideoToResume()
    {
        curReward = RewardType.ResumeLevel;
        ConsoliAds.Instance.ShowRewardedVideo(6);
    }

    /// <summary>
    /// Called through the ResumeLevel reward once the fail screen has been shown.
    /// </summary>
    public void ResumeLevel()
    {
        LevelFailPenal.SetActive(false);


        if (LevelNum!=9)
        {
            // Level 9 is skipped. DontRequireReceiver lets levels that have no handler ignore the
            // message.
            levels[LevelNum - 1].transform.SendMessage("EnemiesOffOnLevelResume", SendMessageOptions.DontRequireReceiver) ;
        }
        checking();
    }

    
    public void LevelFailed(float time)
    {
        // GPED stays true until checking clears it.
        GPED = true;
        // Delays of zero or less fall back to 0.5 seconds.
        if (time > 0)
        {
            Invoke("LevelFailProcessing", time);
        }
        else
        {
            Invoke("LevelFailProcessing", 0.5f);
        }
    }
    public void LevelFailProcessing()
    {
        // Removes any other queued fail calls, so repeated LevelFailed calls show the fail screen
        // only once.
        CancelInvoke("LevelFailProcessing");

		var allAudioSources = FindObjectsOfType<AudioSource>();
		foreach (var a in allAudioSources)
		{
			a.Pause();
		}
		GamePlayMusic.Pause();
        source.PlayOneShot(levelFailSound);
        // A timeScale of 0 freezes scaled gameplay and any pending Invoke calls until a resume or
        // reload sets it back to 1.
        Time.timeScale = 0;
        LevelFailPenal.SetActive(true);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Interstitials are shown on Android only, and not when RemoveAds is stored as 1.
            if (PlayerPrefs.GetInt("RemoveAds") != 1)
            {
                ConsoliAds.Instance.ShowInterstitial(4);
            }
        }

        // Level failed Analytic
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Progression_Normal:Level_(" + LevelNum + "):Level_(" + LevelNum + ")_Failed", 0);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:LevelFail_Screen:Open", LevelNum);
        
    }

    public void LevelComplete(float delay)
    {
        GPED = true;
        // A delay of zero becomes 0.2 seconds.
        if (delay == 0)
        {
            Invoke("LevelCompleteProcessing", 0.2f);
        }
        else
        {
            Invoke("LevelCompleteProcessing", delay);
        }
    }

    public void LevelCompleteProcessing()
    {
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        WaitMoreTimeDlg.SetActive(false);
        for (int i = 0; i < allAudioSources.Length; i++)
        {
            allAudioSources[i].Pause();
        }
        GamePlayMusic.Pause();
        // Starts the repeat loop in Update.
        LevelCompSoundPlay = true;
        Time.timeScale = 0;
        if (Global.Level == 5)
        {
            nextLevelBtn.SetActive(false);
        }
        else
        {
            nextLevelBtn.SetActive(true);
        }


        LevelCompletePenal.SetActive(true);
        if (LevelNum == 2 || LevelNum == 5)
        {
            RatePanel();
        }
        WaitMoreTimeDlg.SetActive(false);


        // CompletedLevels only ever rises. With a stored 3, finishing Global.Level 2 leaves it at
        // 3, and finishing level 4 sets it to 4.
        if (PlayerPrefs.HasKey("CompletedLevels"))
        {
            if (PlayerPrefs.GetInt("CompletedLevels") < Global.Level)
            {
                PlayerPrefs.SetInt("CompletedLevels", Global.Level);
            }
        }

        else
        {
            PlayerPrefs.SetInt("CompletedLevels", Global.Level);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (PlayerPrefs.GetInt("RemoveAds") != 1)
            {
                ConsoliAds.Instance.ShowInterstitial(3);
            }
        }

        // Level Completed analytic
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Progression_Normal:Level_(" + LevelNum + "):Level_(" + LevelNum + ")_Completed", 0);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Screen:Open", LevelNum);
    }

    private void RatePanel()
    {
        RateUsPenal.SetActive(true);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Screen:Open", LevelNum);
    }
    public void obj()
    {
        // Stores the paused sources so that OK can unpause exactly those.
        audioSources = FindObjectsOfType<AudioSource>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Pause();
        }
        Time.timeScale = 0;
        ObjectivePenal.SetActive(true);
    }

    public void Pause()
    {
        Debug.Log("Sdfsdfs");
        // Stores the paused sources so that Resume can unpause them.
        audioSources = FindObjectsOfType<AudioSource>();

        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].Pause();
        }
        if (GamePlayMusic != null)
        {
            GamePlayMusic.Pause();
        }
        Time.timeScale = 0;
        PausePenal.SetActive(true);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Screen:Open", LevelNum);
    }

    public void Days()
    {
        SceneManager.LoadScene("LevelSelection");

    }

    public void Resume()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].UnPause();
        }
        if (GamePlayMusic != null)
        {
            GamePlayMusic.Play();
        }
        // Stops one-shots on source, such as the button click.
        source.Stop();

        Time.timeScale = 1;
        PausePenal.SetActive(false);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Screen:Resume_BtnClick", LevelNum);
    }

    public void OK()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i].UnPause();
        }
        source.Stop();

        Time.timeScale = 1;
        ObjectivePenal.SetActive(false);

    }

    public void NextLevel()
    {
        source.Stop();
        // Moves on only when the current level is recorded as completed, or when it is level 1.
        // Example: LevelNum 3 with CompletedLevels 3 sets Global.Level to 4, and the reloaded
        // scene starts level 4.
        if (LevelNum <= PlayerPrefs.GetInt("CompletedLevels") || LevelNum == 1)
        {
            Global.Level = LevelNum + 1;
            Time.timeScale = 1;
            // The scene load finishes on a later frame, so the analytics call below still runs.
            Application.LoadLevel(Application.loadedLevel);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:LevelComplete_Screen:NextLevel_BtnClick", LevelNum);

        }

    }

    public void MainMenu()
    {
        source.Stop();
        Global.GP_MM++;
        SceneManager.LoadScene("MainMenu");
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Gameplay_Screen:MainMenu_BtnClick", LevelNum);
    }

    public void Restart()
    {
        source.Stop();
        Time.timeScale = 1;

        if (Application.platform == RuntimePlatform.Android)
        {
            if (PlayerPrefs.GetInt("RemoveAds") != 1)
            {
                ConsoliAds.Instance.ShowInterstitial(5);
            }
        }
        // Reloading the same scene restarts the level, because Global.Level is unchanged.
        Application.LoadLevel(Application.loadedLevel);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Pause_Screen:Restart_BtnClick", LevelNum);
    }

    public void RestartLCLF()
    {
        source.Stop();
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);


        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Level_Complete_Fail_Screen:Restart_BtnClick", LevelNum);
    }

    public void RateUs()
    {
        RateUsPenal.SetActive(true);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Screen:Open", LevelNum);
    }

    public void Later()
    {
        RateUsPenal.SetActive(false);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Screen:Later_BtnClick", LevelNum);
    }

    /// <summary>
    /// Opens the store page, then closes the panel the same way Later does.
    /// </summary>
    public void Rate_yes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cooking.simulator.master");
        Later();

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Screen:Yes_BtnClick", LevelNum);
    }

    public void buttonClickSoundPlay()
    {
        source.PlayOneShot(buttonClickSound);
    }

    /// <summary>
    /// Reads the stored volume flag to pick the sprite and sound state, then passes it to
    /// Global.VolumeONOFF.
    /// </summary>
    public void VolumeOffOn()
    {
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Volume.GetComponent<Image>().sprite = volOn;
            Global.SoundOn();
        }
        else
        {
            Volume.GetComponent<Image>().sprite = volOff;
            Global.SoundOff();
        }

        Global.VolumeONOFF();
    }

    public void skipNextLevel()
    {

        // Saves progress the same way LevelCompleteProcessing does before skipping.
        if (PlayerPrefs.HasKey("CompletedLevels"))
        {
            if (PlayerPrefs.GetInt("CompletedLevels") < Global.Level)
            {
                PlayerPrefs.SetInt("CompletedLevels", Global.Level);
            }
        }

        else
        {
            PlayerPrefs.SetInt("CompletedLevels", Global.Level);
        }

        // The last level, 5, returns to the main menu after saving progress instead of loading a
        // next level.
        if (LevelNum == 5)
        {
            // Time is unfrozen before the scene changes, so the next scene does not start paused.
            Time.timeScale = 1;
            Application.LoadLevel("MainMenu");
            return;
        }

        // Uses the same gate as NextLevel, but shows the loading screen and reloads one second
        // later through snl.
        if (LevelNum <= PlayerPrefs.GetInt("CompletedLevels") || LevelNum == 1)
        {
            Global.Level = LevelNum + 1;
            // Needed before the Invoke below, because Invoke does not run while timeScale is 0.
            Time.timeScale = 1;
            
            loading.SetActive(true);

            Invoke("snl", 1f);

        }

    }

    public void snl()
    {
        Application.LoadLevel(Application.loadedLevel);
    }



    public void showVidNotPanel()
    {
        // Ignored while the panel is showing, so the slide-in does not restart and no second hide
        // is queued.
        if(!vidNotPanel.activeSelf)
        {
            vidNotPanel.SetActive(true);
            vidNotPanel.GetComponent<TweenPosition>().ResetToBeginning();
            vidNotPanel.GetComponent<TweenPosition>().PlayForward();
            // Hides the panel 3 scaled seconds later.
            Invoke("vidNotPanelOff", 3f);
        }
       
    }

    public void vidNotPanelOff()
    {
        vidNotPanel.SetActive(false);
    }

    public void RemoveAds()
    {
        IAPPlugin.BuyProduct("RemoveAds");
    }

    public void playEffect(AudioClip effect)
    {
        source.PlayOneShot(effect);
    }

    /// <summary>
    /// Inclusive distance test: (0,0,0) and (3,4,0) with threshold 5 give true.
    /// </summary>
    public bool FastApproximatly(Vector3 a, Vector3 b, float threshold)
    {
        return Vector3.Distance(a, b) <= threshold;
    }
    private void OnApplicationQuit()
    {
        
    }


    /// <summary>
    /// Clears every indicator first, so only this target stays marked.
    /// </summary>
    public void AddIndicatorTarget(Transform target, int ind = 0)
    {
        offScnInd.RemoveAll();
        offScnInd.AddIndicator(target, ind);
    }

    public void RemoveIndicator(Transform target)
    {
        offScnInd.RemoveIndicator(target);
    }

    /// <summary>
    /// Removes only indicators of type id, so indicators of other types stay.
    /// </summary>
    public void AddReplacingIndicator(Transform target, int id)
    {
        offScnInd.RemoveIndicatorType(id);
        offScnInd.AddIndicator(target, id);
    }
    public void RemoveAllIndicators()
    {
        offScnInd.RemoveAll();
    }



    public void ShowAnalytic(string analytic, int i)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(analytic, i);
    }
    /// <summary>
    /// Prefixes the level, so level 3 with "Step" sends "Progression_Normal:Level_Num 3:Step".
    /// </summary>
    public void ShowAnalyticThisLevel(string analytic)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Progression_Normal:Level_Num " + LevelNum + ":" +analytic, LevelNum);
    }
}
