/*
 * Runs a salad level as a chain of dishes. Each dish in thisLevelDishes is made pickable in turn,
 * and the loop moves on only once that dish's recipePrepared becomes true. Picking any dish except
 * the last shows the next dish's hint. After every dish is prepared, indicators are added for the
 * first one or two dishes and the manager is told to place the order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


[System.Serializable]
public class DishesInfo
{
    public Dish Dish;
    public GameObject dishHint;
    public int AnimIndex = 0;
    public int HoldIndex;
}

public class SaladLevelManager : MonoBehaviour
{
    public Transform SaladPlateStands;
    public DishesInfo[] thisLevelDishes;
    
    void Start()
    {
        StartCoroutine(LevelProgressing());

        LevelIndicatorManager.lvlIndMgr.AddToList(SaladPlateStands);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
    }

    IEnumerator LevelProgressing() {
        
        for(int i = 0; i < thisLevelDishes.Length; i++) {
            MakePickable(thisLevelDishes[i], i);
            yield return new WaitUntil(()=> thisLevelDishes[i].Dish.recipePrepared == true);
        }

        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(thisLevelDishes[0].Dish.transform);
        if(thisLevelDishes.Length > 1) {
            LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(thisLevelDishes[1].Dish.transform);
        }
        Manager.manager.OrderPlacing();
    }


    public void MakePickable(DishesInfo obj, int ind) {
        Pickable pck = obj.Dish.gameObject.AddComponent<Pickable>();
        pck.holdAnimationIndex = obj.AnimIndex;
        pck.holdChildIndex = obj.HoldIndex;
            
        obj.Dish.gameObject.layer = LayerMask.NameToLayer("Default");
        obj.Dish.tag = "Pickable";
            
        BoxCollider b1 = obj.Dish.GetComponent<BoxCollider>();
        // A second BoxCollider with the same center and size is added beside the existing one,
        // which has to be present or reading its center throws.
        BoxCollider b2 = obj.Dish.gameObject.AddComponent<BoxCollider>();

        b2.center = b1.center;
        b2.size = b1.size;

        // Only dishes before the last get this listener, so index ind + 1 is always in range.
        if(ind < thisLevelDishes.Length - 1) {
            pck.OnPicked = new UnityEvent();
            pck.OnPicked.AddListener(()=> {
                OnNextHint(thisLevelDishes[ind + 1].dishHint);
            });
        }
    }

    public void OnNextHint(GameObject nextHint) {
        nextHint.SetActive(true);
    }
}
