/*
 * Keeps a per-level list of indicator targets and forwards indicator requests to Manager.manager.
 * It acts only when its levelNum matches the manager's current level; otherwise every public
 * method returns without doing anything. The static instance is whichever one runs Awake first, so
 * calls through lvlIndMgr reach only that instance. The replacing-indicator methods differ only in
 * the slot index, 0 to 3, that they pass to AddReplacingIndicator.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelIndicatorManager : MonoBehaviour
{
    public static LevelIndicatorManager lvlIndMgr;

    //All Level Indicators

    public List<Transform> targetStack;
    public int levelNum;
    private void Awake()
    {
        if (lvlIndMgr == null)
        {
            lvlIndMgr = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
    }

    public void RemoveThis(Transform t)
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        targetStack.Remove(t);
    }

    public void Remove(int ind = 0)
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        // Throws ArgumentOutOfRangeException when ind is outside the list.
        targetStack.RemoveAt(ind);
    }

    public void Reassign()
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        Manager.manager.AddIndicatorTarget(targetStack[0], 0);

    }

    /// <summary>
    /// Drops the current head and points slot 0 at the next entry, so the list needs at least two
    /// entries; with [A, B], the indicator moves to B and the list becomes [B].
    /// </summary>
    public void UpdateIndicator()
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        targetStack.RemoveAt(0);
        Manager.manager.AddIndicatorTarget(targetStack[0], 0);
    }
    public void AddToList(Transform target)
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        targetStack.Add(target);
    }
    public void AddZeroReplacingIndicator(Transform target)
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        Manager.manager.AddReplacingIndicator(target, 0);
    }
    public void AddOneReplacingIndicator(Transform target)
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        Manager.manager.AddReplacingIndicator(target, 1);
    }
    public void AddTwoReplacingIndicator(Transform target)
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        Manager.manager.AddReplacingIndicator(target, 2);
    }
    public void AddThreeReplacingIndicator(Transform target)
    {
        if (levelNum != Manager.manager.LevelNum)
        {
            return;
        }
        Manager.manager.AddReplacingIndicator(target, 3);
    }
}
