using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RecipeInfo 
{
    public Dish Plat;
    public Dish Sandwich1;
    public Dish Sandwich2;
    public GameObject sandwich1Hint;
    public GameObject sandwich2Hint;
    public bool dishCompleted;
        
    /// <summary>
    /// The sandwich hints appear only after the plate recipe is done; dishCompleted is set once
    /// both sandwiches are prepared, in either order.
    /// </summary>
    public IEnumerator DishProgression()
    {
        //Recipe of the Plate has to be completed first, its collider is disabled on completion. Then the sandwiches follow
        yield return new WaitUntil(() => Plat.recipePrepared);
        Plat.GetComponent<Collider>().enabled = false;
        sandwich1Hint.SetActive(true);
        sandwich2Hint.SetActive(true);
        yield return new WaitUntil(() => Sandwich1.recipePrepared);
        yield return new WaitUntil(() => Sandwich2.recipePrepared);
        dishCompleted = true;
    }
}


/// <summary>
/// Level 4: runs every dish's progression in parallel and, once all are done, makes the plates
/// pickable and points to order placing.
/// </summary>
public class Level4Manager : MonoBehaviour
{
    //Plate Stands on which to point at start of level, recipe deatils
    public Transform SaladPlateStands;
    public RecipeInfo[] dishes;
    //final salad stuffed and mixed used as sandwich, It would be set pickable when all checks done, and ketchup also completed
    //they have to be placed on dish stand for order placing
    private Pickable[] finalSand;

    void Start()
    {
        for(int i= 0; i < dishes.Length; i++)
        {
            StartCoroutine(dishes[i].DishProgression());//start of recipe progress
        }
        StartCoroutine(LevelProgression());
        // Queues the plate stands and advances the indicator stack, which drops its first entry
        // and points at the next.
        LevelIndicatorManager.lvlIndMgr.AddToList(SaladPlateStands);
        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
        // Sized 2 to match the two indicator slots and two pick handlers used below.
        finalSand = new Pickable[2];
    }

    IEnumerator LevelProgression()//start of level
    {
        bool allCompleted = false;
        while (!allCompleted)
        {
            // Completion is polled every 5 seconds, so there can be up to 5 seconds of lag after
            // the last dish.
            yield return new WaitForSeconds(5);

            allCompleted = true;// each dish to prepared
            for (int i = 0; i < dishes.Length; i++)
            {
                if (!dishes[i].dishCompleted)
                {
                    allCompleted = false;
                    break;// if some dish is not prepared
                }
            }
            if (allCompleted)// if all dish prepared
            {
                Manager.manager.RemoveAllIndicators();
                for (int i=0; i<dishes.Length; i++)
                {
                    MakePickable(dishes[i].Plat.gameObject,i);
                    //sets pickable and custom colliders on the plates containing sandwiches, to hold and also for package placing position detection
                }
                Manager.manager.OrderPlacing();// set flag for manager to detect package placement position
                LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(dishes[0].Plat.transform);
                // Uses dishes[0] and dishes[1] directly; fewer than two dishes throws, and extra
                // ones do not fit into finalSand.
                LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(dishes[1].Plat.transform);// assign dish1 and 2 package placing indicator
                finalSand[0].OnPicked = new UnityEngine.Events.UnityEvent();
                finalSand[1].OnPicked = new UnityEngine.Events.UnityEvent();
                finalSand[0].OnPicked.AddListener(AfterPick1);// on dish1 sandwich picked, after pick event to be called
                finalSand[1].OnPicked.AddListener(AfterPick2);
                // Runs only once; the handlers are wired and polling stops.
                yield break;
            }
        }
    }
    /// <summary>
    /// Adds a Pickable at runtime and a second BoxCollider matching the first in size and centre;
    /// the object needs an existing BoxCollider.
    /// </summary>
    public void MakePickable(GameObject obj, int i)
    {
        Pickable p = obj.AddComponent<Pickable>();
        p.holdAnimationIndex = 0;
        p.holdChildIndex = 11;
        finalSand[i] = p;
        obj.layer = LayerMask.NameToLayer("Default");
        obj.tag = "Pickable";
        BoxCollider bc = obj.GetComponent<BoxCollider>();
        BoxCollider obcol = obj.gameObject.AddComponent<BoxCollider>();
        obcol.center = bc.center;
        obcol.size = bc.size;
    }
    /// <summary>
    /// Moves indicator slot 0 from plate 1 to its order placing point.
    /// </summary>
    public void AfterPick1()// points and indicators update on pick
    {
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(Manager.manager.generalOrderPlacingPositions.GetChild(0).transform);
    }
    /// <summary>
    /// Same for slot 1 and the second placing point.
    /// </summary>
    public void AfterPick2()// points and indicators update on pick
    {
        LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(Manager.manager.generalOrderPlacingPositions.GetChild(1).transform);
    }

}
