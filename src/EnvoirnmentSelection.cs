/*
 * Runs the level selection screen. Start restores the saved sound state, plays the lock tweens,
 * enables buttons for completed levels, starts the music, schedules the age prompt and may show an
 * interstitial. Level stores the chosen number in LevelNum, which Update copies into Global.Level
 * every frame, and Play loads the "Envoirnment" scene asynchronously behind a progress bar. While
 * the screen is enabled, a completed rewarded video unlocks one more level. The age dialogue hands
 * off to the gender dialogue, and both store their answers in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class EnvoirnmentSelection : MonoBehaviour
{
    public GameObject PlayBtn; // level selection play button
    public AudioClip buttonClip; // on press sound
    public GameObject loading; // loading screen
    public Image lodingBar; // loading bar
    public AudioClip bgm;
    /// <summary>
    /// level number
    /// </summary>
    public int LevelNum;
    /// <summary>
    /// Indexed by level minus one. Index i unlocks when i &lt;= Global.compLevels - 1, so a
    /// compLevels of 2 unlocks indices 0 and 1.
    /// </summary>
    public GameObject[] locks;
    public TweenPosition[] positionTweenObjects;
    public Sprite volOn;
    public Sprite volOff;
    public Button Volume;
    public GameObject WathBtn;
    public TweenPosition ageDlg;
    public TweenPosition genderDlg;
    public InputField ageInp;
    public Toggle Male;
    public Toggle Female;
    public Toggle Other;
    public GameObject ageOKBtn;
    public GameObject genderOKBtn;

    AudioSource source;
    public GameObject nativeFB;

    void Awake()
    {
    }

    void OnEnable()
    {
        // The handler is attached here and removed in OnDisable, so rewards only unlock levels
        // while this screen is active.
        ConsoliAds.onRewardedVideoAdCompletedEvent += UnlockNextLevel;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= UnlockNextLevel;
    }

    void Start()
    {
        // PlayerPrefs management for OnOFF volume; a missing key means sound on, as in Manager.
        if (!PlayerPrefs.HasKey("Volume"))
            PlayerPrefs.SetInt("Volume", 1);
        // Only the off state needs handling here, because sound counts as on by default.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            Volume.GetComponent<Image>().sprite = volOff;
            Global.SoundOff();
        }
        // animations of the different locks when opening the level screen.
        for (int pos = 0; pos < positionTweenObjects.Length; pos++)
        {
            positionTweenObjects[pos].ResetToBeginning();
            positionTweenObjects[pos].PlayForward();
        }
        // condition of level num if not more than one
        if (LevelNum == 0)
        {
            // Without this, Update would pass level 0 to Global.Level until a level is picked.
            LevelNum = 1;
        }
        Time.timeScale = 1;
        for (int i = 0; i < locks.Length; i++)
        {
            // Start only makes these buttons clickable. It leaves the lock objects as placed in
            // the scene.
            if (i <= Global.compLevels - 1)
            {
                locks[i].GetComponentInParent<Button>().interactable = true;
            }
        }
        source = GetComponent<AudioSource>();
        source.clip = bgm;
        source.Play();
        if (Global.compLevels > 3)
        {
            // The unlock-by-video button is hidden once more than 3 levels are complete, which
            // matches the cap of 4 in UnlockNextLevel.
            WathBtn.SetActive(false);
        }
        // showing the info dialog after 1 second
        Invoke("GetInfo", 1);

        if (PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            // The interstitial is skipped when RemoveAds is stored as 1.
            ConsoliAds.Instance.ShowInterstitial(2);
        }

        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Open");
    }

    /// <summary>
    /// get recent Info for Age
    /// </summary>
    public void GetInfo()
    {
        // Global.info makes the age dialogue open at most once while it stays set.
        if (!Global.info)
        {
            Global.info = true;
            ageDlg.transform.parent.gameObject.SetActive(true);
            ageDlg.PlayForward();
            PlayerPrefs.SetString("Info", "Got");
            GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Age Dlg");
        }
    }

    IEnumerator LoadScene()
    {
        loading.SetActive(true);
        // The short wait uses real time, so the loading screen appears before the load starts even
        // when timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        AsyncOperation async = Application.LoadLevelAsync("Envoirnment");
        while (!async.isDone)
        {
            // progress runs from 0 to 1 and feeds the bar's fill directly.
            lodingBar.fillAmount = async.progress;
            // wait for next frame
            yield return null;
        }
    }

    public void Back()
    {
        SceneManager.LoadScene("MainMenu");
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Back_BtnClick");
    }

    public void WatchVideoToUnlockLevel()
    {
        ConsoliAds.Instance.ShowRewardedVideo(2);
    }

    public void UnlockNextLevel()
    {
        // Each reward raises compLevels by one while it is below 4. For example, 2 becomes 3, is
        // saved as "CompletedLevels", and locks 0 to 2 are hidden and enabled.
        if (Global.compLevels < 4)
        {
            Global.compLevels++;
            PlayerPrefs.SetInt("CompletedLevels", Global.compLevels);
            for (int i = 0; i < locks.Length; i++)
            {
                if (i <= Global.compLevels - 1)
                {
                    locks[i].SetActive(false);
                    locks[i].GetComponentInParent<Button>().interactable = true;
                }
            }
        }
    }
    /// <summary>
    /// On Update method for input and other updates
    /// </summary>
    void Update()
    {
        #region Input keys
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while the loading screen is showing, so it cannot leave mid-load.
            if (!loading.active)
            {
                SceneManager.LoadScene("MainMenu");
                GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Back_BtnClick");
            }
        }
        #endregion
        // passing number to next scene
        Global.Level = LevelNum;
    }

    /// <summary>
    /// method for sound
    /// </summary>
    public void playSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClip);
    }

    /// <summary>
    /// Going to the next level
    /// </summary>
	public void Play()
    {
        // nativeFB is optional and may be left unassigned.
        if (nativeFB != null)
        {
            nativeFB.SetActive(true);
        }
        loading.SetActive(true);
        source.Stop();
        // Started by name, so this string must match the coroutine's method name.
        StartCoroutine("LoadScene");
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Play_BtnClick", LevelNum);
    }
    /// <summary>
    /// selecting level
    /// </summary>
    /// <param name="levelnum"></param>
    public void Level(int levelnum)
    {
        PlayBtn.SetActive(true);
        LevelNum = levelnum;
        Global.Level = LevelNum;
    }
    /// <summary>
    /// PlayerPrefs for volume settings
    /// </summary>
    public void VolumeOffOn()
    {
        // Reads the saved value before toggling, then calls Global.VolumeONOFF after the icon and
        // sound are switched.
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

    /// <summary>
    /// for age dlg change 
    /// </summary>
    public void OnAgeValueChange()
    {
        // Any non-empty text shows the OK button. The number is parsed only in AgeSubmit.
        if (ageInp.text.Length > 0)
        {
            ageOKBtn.SetActive(true);
        }
        else
        {
            ageOKBtn.SetActive(false);
        }
    }

    /// <summary>
    /// selecting gender
    /// </summary>
    public void OnSelectMale()
    {
        // The three toggles act as an exclusive group: turning one on clears the others. The OK
        // button hides only when all three are off.
        if (Male.isOn)
        {
            Female.isOn = false;
            Other.isOn = false;
            genderOKBtn.SetActive(true);
        }
        else if(!Female.isOn && !Other.isOn)
        {
            genderOKBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Female
    /// </summary>
    public void OnSelectFemale()
    {
        if (Female.isOn)
        {
            Male.isOn = false;
            Other.isOn = false;
            genderOKBtn.SetActive(true);
        }
        else if (!Male.isOn && !Other.isOn)
        {
            genderOKBtn.SetActive(false);
        }
    }

    /// <summary>
    /// other gender
    /// </summary>
    public void OnSelectOther()
    {
        if (Other.isOn)
        {
            Male.isOn = false;
            Female.isOn = false;
            genderOKBtn.SetActive(true);
        }
        else if (!Male.isOn && !Female.isOn)
        {
            genderOKBtn.SetActive(false);
        }
    }

    /// <summary>
    /// SUbmitting age
    /// </summary>
    public void AgeSubmit()
    {
        ageDlg.PlayReverse();
        genderDlg.PlayForward();
        PlayerPrefs.SetString("Age", ageInp.text);
        // OnAgeValueChange only checks that the field is non-empty, so text that is not a whole
        // number sends no event.
        if (int.TryParse(ageInp.text, out int age))
            GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Age_Submited", age);
    }

    /// <summary>
    /// gender submitting
    /// </summary>
    public void GenderSubmit()
    {
        // Checked in the order Male, then Female, otherwise "Other". The OK button only appears
        // once a toggle is on.
        PlayerPrefs.SetString("Gender", Male.isOn ? "Male" : Female.isOn ? "Female" : "Other");
        ConsoliAds.Instance.ShowInterstitial(2);
        GameAnalytics.NewDesignEvent("UI_Navigation:Level_Selection_Screen:Geneder:" + (Male.isOn ? "Male" : Female.isOn ? "Female" : "Other"));
    }

    void OnApplicationQuit()
    {

    }
}
