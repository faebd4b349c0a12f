/*
 * Counts a level's time down once per second on a text display. SetLevelTime splits a total in
 * seconds into minutes and seconds, resets the warning state and starts TimerInvoke repeating. In
 * the last fifteen seconds the text turns red, the effects play and the manager is asked, once, to
 * offer more time. When the count runs out, the level fails after a warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{
    private int minutes;
    private int seconds;

    [Header("UI Elements")]
    public int runTime; // In Seconds
    public Text timeText;

    [Header("Timer Effects")]
    public AudioSource timeEndEffect;
    public TweenPosition clockTween;
    public TweenScale timeEndingEffect;
    
    private bool invoked = false;
    public static TimeController Instance;

    //Called when script is enabled
    void OnEnable()
    {
    }

    //Called when script is disabled
    void OnDisable()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        InitializeTimer();
    }

    public void SetLevelTime(int levelTotalTime) {
        minutes = levelTotalTime / 60;
        seconds = levelTotalTime % 60;
        CancelTimerInvoke();
        // A zero delay means the first tick runs at once, so SetLevelTime(75) shows 01:14 straight
        // away.
        InvokeRepeating("TimerInvoke", 0f, 1f);
    }

    private void InitializeTimer()   //Initialize the timer
    {
        try
        {
            Instance = this;
            timeText.color = Color.white;
            // Before SetLevelTime is called, both counts are zero, so this shows 00:00.
            timeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }
        catch(System.NullReferenceException ex)
        {
            Debug.Log("<color=red> TimeController :> InitializeTimer() : " + ex.Message + "</color>");
        }
    }

    private void CancelTimerInvoke() //Pause the timer
    {
        CancelInvoke("TimerInvoke");

        timeText.color = Color.white;
        timeEndEffect.Stop();

        timeEndingEffect.enabled = false;

        // Clearing the flag lets the next run ask for more time again.
        invoked = false;
    }

    private void TimerInvoke()
    {
        if (minutes >= 0 && seconds >= 0)
        {
            seconds--;

            // This is a borrow, so 1:00 becomes 0:59. At 0:00 it gives minutes -1 and seconds 59,
            // which skips the text update and fails the level on the next tick.
            if (seconds < 0)
            {
                minutes--;
                seconds = 59;
            }

            if (minutes <= 0 && seconds <= 15)
            {
                timeText.color = Color.red;

                timeEndEffect.Play();
                //Timer ending effect process
                timeEndingEffect.Play();

                if(!invoked) {
                    Manager.manager.ShowWatchVideoDlgToWaitMore();
                    invoked = true;
                }
            }
            else
                timeEndEffect.Stop();

            if (minutes >= 0)
                timeText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
        }
        else  //run time is out
        {
            Debug.Log("Time Up : Level Failed");

            CancelTimerInvoke();
            WarningText.warning.ShowWarning("Customer Left After Waiting", 2f);
            Manager.manager.LevelFailed(2f);
        }
    }

    public void ShowClock(bool show) {
        if(show) {
            clockTween.PlayForward();
        }
        else {clockTween.PlayReverse();}
    }

}
