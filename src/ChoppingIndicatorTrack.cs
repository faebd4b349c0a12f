/*
 * Moves the level indicator through the chopping steps. Each public call starts a coroutine that
 * waits on a Pickable's Picked flag or on curChopped being assigned. It then adds the next target
 * transform to LevelIndicatorManager's list and refreshes the indicator. The first instance to
 * wake becomes the shared track.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChoppingIndicatorTrack : MonoBehaviour {
    public static ChoppingIndicatorTrack track;
    public Pickable curChopped;
    public Dish curDish;
    public Pickable choppingBoard;
    public Transform choppingBoardAdjustingPoint;
    public Pickable finalDishPickable;

    public Transform OrderPlacement;

    void Awake()
    {
        if (track == null)
        {
            track = this;
        }
    }

    void Start () {
		
	}

    public void ChoppingElementCheck()
    {
        StartCoroutine(CheckChoppedItems());
    }

    /// <summary>
    /// Waits for another script to set curChopped, points at it, then waits until it is picked and
    /// points at curDish. Clearing curChopped makes a later check wait for a new item.
    /// </summary>
    IEnumerator CheckChoppedItems()
    {
        yield return new WaitUntil(() => curChopped != null);
        LevelIndicatorManager.lvlIndMgr.AddToList(curChopped.transform);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
        yield return new WaitUntil(() => curChopped != null && curChopped.Picked);
        LevelIndicatorManager.lvlIndMgr.AddToList(curDish.transform);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
        curChopped = null;
    }

    public void ChoppingBoardCall()
    {
        StartCoroutine(ChoppingBoardFirst() );
    }

    IEnumerator ChoppingBoardFirst()
    {
        yield return new WaitUntil(() => choppingBoard.Picked);
        LevelIndicatorManager.lvlIndMgr.AddToList(choppingBoardAdjustingPoint);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
    }

    public void StartOnFinalDishPickable()
    {
        StartCoroutine(OnFinalDishPickable());
    }

    IEnumerator OnFinalDishPickable()
    {
        // The one-second wait comes before curDish's Pickable is read.
        yield return new WaitForSeconds(1f);
        finalDishPickable = curDish.GetComponent<Pickable>();
        yield return new WaitUntil(() => finalDishPickable.Picked);
        LevelIndicatorManager.lvlIndMgr.AddToList(OrderPlacement);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
    }
}
