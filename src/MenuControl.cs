/*
 * Plays out the current level's order on enable, then hands the player over to the kitchen. After
 * a two-second pause it scrolls the bar to each item's slider value in turn, ticks that item with
 * the check sprite and a sound, and waits half a second before the next. Once every item is
 * checked it updates the dialogue, spawns the level manager with the configured delay, schedules
 * the level timer one second later and disables itself. LevelNum is treated as 1-based, so level 1
 * reads entry 0 of LevelOrders and LevelTime.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour {

    public Order order;
    public Scrollbar scrolbar;
    public Sprite check;
    public float levelManagerSpawnDelay = 0;
    public AudioSource globalSource;
    public AudioClip OrderCheckClip;

    void OnEnable()
    {
        order = Manager.manager.LevelOrders [Manager.manager.LevelNum - 1];
        StartCoroutine(placeOrder());
    }

    IEnumerator placeOrder() 
    {
        yield return new WaitForSeconds (2f);
        for (int i = 0; i < order.orderItems.Length; i++) {
            // Yielding the nested coroutine means the tick and the sound wait until the bar has
            // reached this item.
            yield return StartCoroutine (ScrolValue (order.orderItems [i].sliderValue));
            order.orderItems [i].check.sprite = check;
            globalSource.PlayOneShot (OrderCheckClip);
            yield return new WaitForSeconds (0.5f);
        }
        yield return new WaitForSeconds (1f);
        Dialogue.DLG.UpdateDlg ("Go To Kitchen & Get The Order Done");
        Manager.manager.SpawnLevelManager (levelManagerSpawnDelay);
        Invoke ("InvokeTimer", 1);
        Manager.manager.ShowAnalyticThisLevel("Order_Taken");
        this.gameObject.SetActive (false);
    }
    void InvokeTimer()
    {
        TimeController.Instance.SetLevelTime (Manager.manager.LevelTime [Manager.manager.LevelNum - 1]);
        TimeController.Instance.ShowClock (true);
        WarningText.warning.ShowWarning ("Recipe Time Started. You need to Deliver Order In Time", 2f);
    }

    /// <summary>
    /// Lerp with Time.deltaTime closes a fraction of the remaining gap each frame (about 1/60 at 60
    /// fps), so the bar slows as it nears the target and stops once SharpApproximation accepts it
    /// within 0.01.
    /// </summary>
    IEnumerator ScrolValue(float target)
    {
        while(!(GeneralMethods.SharpApproximation (scrolbar.value, target, 0.01f)))
        {
            scrolbar.value = Mathf.Lerp (scrolbar.value, target, Time.deltaTime);
            yield return null;
        }
    }

    public void SetLevelSpawnerDelay(float value)
    {
        levelManagerSpawnDelay = value;
    }
}
