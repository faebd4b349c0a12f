/*
 * Waits until the chef holds an object tagged "Plate" in either hand, then clears all indicators
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level5PlatePickCheck : MonoBehaviour
{
    public ChefController chef;
    void Start()
    {
        StartCoroutine(CheckIfPlatePicked());
    }

    IEnumerator CheckIfPlatePicked()
    {
        yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.tag == "Plate") || (chef.leftCurPicked != null && chef.leftCurPicked.tag == "Plate"));
        Manager.manager.RemoveAllIndicators();
    }
}
