/*
 * Runs this level's pizza tutorial as one coroutine. Each step waits on a condition, such as the
 * recipe being prepared, the chef holding an item in either hand, a sauce's scale growing, or the
 * player leaving or entering a position. It then updates the dialogue, moves the indicators and
 * logs an analytic event. Once the toppings are spread, it makes the raw pizza pickable and
 * bakeable. The oven stage waits on the pizaPlaceToBake flag, which PutToBake sets from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Level2Manager : MonoBehaviour
{

    //Sauce
    public Dish thisLvlDish;
    public Transform pizaSauce;
    public Transform ketchUp;
    public IngredientToSpread chicken;
    public IngredientToSpread onion;
    public GameObject OrgPizza;
    public GameObject BakedPizza;
    public PlaceNHold saucingPositionParticles;
    public Animator SaucingBtnEndAction;
    public PlaceNHold spreadingPositionParticles;
    public Animator IngBtnEndAction;
    public Transform levelStartIndicator;
    public Transform pizaSauceBottle;
    public Transform ketchUpBottle;
    public Transform chickenIng;
    public Transform onionIng;
    public ChefController chef;
    //Oven Door change when order placing position place position entered and exit
    public OpenningObject  ovenDoor;
    //Position, where to hold pizza for baking, entered to hold into the oven
    public Transform pizaBakingPlace;
    /// <summary>
    /// Set by PutToBake; the oven stage waits on it before pointing at the door IK position.
    /// </summary>
    public bool pizaPlaceToBake;
    //after pizza placed, this is where to ik the oven door
    public Transform OvenDoorIkPos;

    void Start()
    {
        StartCoroutine(Processing());
        // Points indicator slot 0 at the level start target while Processing waits for the recipe.
        Manager.manager.AddIndicatorTarget(levelStartIndicator, 0);
    }

    IEnumerator Processing()
    {
        yield return new WaitUntil(() => thisLvlDish.recipePrepared);// Until recipe prepared
        Dialogue.DLG.UpdateDlg("Pick Up Orange Pizza Sauce Bottle & Put Pizza Sauce On Dough");
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(pizaSauceBottle);
        // Either hand may hold the bottle, so each side is null-checked before its transform is
        // compared; the ketchup, chicken and onion steps repeat this test.
        yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == pizaSauceBottle) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == pizaSauceBottle));
        Manager.manager.RemoveAllIndicators();
        // Waits for the sauce to grow. A uniform scale of 1 gives a squared magnitude of exactly
        // 3, which does not pass, while 1.01 on each axis gives about 3.06, which does.
        yield return new WaitUntil(() => Vector3.SqrMagnitude(pizaSauce.localScale) > 3);
        Manager.manager.ShowAnalyticThisLevel("Orange_Pizza_Sauce_Added");
        Dialogue.DLG.UpdateDlg("Pick Up Red Ketch Up Bottle & Add Ketch Up In Pizza");
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(ketchUpBottle);
        yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == ketchUpBottle) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == ketchUpBottle));
        Manager.manager.RemoveAllIndicators();
        yield return new WaitUntil(() => Vector3.SqrMagnitude(ketchUp.localScale) > 3);
        Manager.manager.ShowAnalyticThisLevel("Red_Pizza_Sauce_Added");
        Dialogue.DLG.UpdateDlg("Pizza Saucing Done. Leave Saucing Position");
        // Marks the saucing spot done and enables its animator; the next step waits for the player
        // to step out before the spreading spot is activated.
        saucingPositionParticles.TaskCompleted = true;
        SaucingBtnEndAction.enabled= true;
        yield return new WaitUntil(() => !saucingPositionParticles.plyrIn);

        Dialogue.DLG.UpdateDlg("Take Position & Spread Ingredients On Pizza");
        spreadingPositionParticles.gameObject.SetActive(true);
        yield return new WaitUntil(() => spreadingPositionParticles.plyrIn);

        Dialogue.DLG.UpdateDlg("Pick Up Chicken Pieces & Add In Pizza");
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(chickenIng);
        yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == chickenIng) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == chickenIng));
        Manager.manager.RemoveAllIndicators();
        yield return new WaitUntil(() => chicken.spreadedOnce);
        Manager.manager.ShowAnalyticThisLevel("Chicken_Pieces_Added");
        Dialogue.DLG.UpdateDlg("Pick Up Onion & Add In Pizza");
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(onionIng);
        yield return new WaitUntil(() => (chef.curPicked != null && chef.curPicked.transform == onionIng) || (chef.leftCurPicked != null && chef.leftCurPicked.transform == onionIng));
        Manager.manager.RemoveAllIndicators();
        yield return new WaitUntil(() => onion.spreadedOnce);
        Manager.manager.ShowAnalyticThisLevel("Onion_Added");
        spreadingPositionParticles.TaskCompleted = true;
        yield return new WaitForSeconds(1);
        Dialogue.DLG.UpdateDlg("All Ingredients Are Added. Now Pick Up Pizza Pan & Put It For Baking.");
        IngBtnEndAction.enabled = true;
        // Expects at least two BoxColliders on the raw pizza; with fewer, the index below throws
        // and the coroutine stops before the pizza becomes pickable or bakeable.
        BoxCollider[] pizzaColliders = OrgPizza.GetComponents<BoxCollider>();
        pizzaColliders[0].enabled = true;
        pizzaColliders[1].enabled = true;
        OrgPizza.GetComponent<Pickable>().enabled = true;
        // The bake component is added at runtime, so its event must be created here before the
        // listener is attached; changePizzaOnBake runs when it fires.
        BakeObject pizzaBake = OrgPizza.AddComponent<BakeObject>();
        pizzaBake.OnBakingCompleted = new UnityEvent();
        pizzaBake.OnBakingCompleted.AddListener(changePizzaOnBake);
        pizzaBake.bakingTime = 15;
        pizzaBake.ovenInd = 1;
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(OrgPizza.transform);
        // The indicator moves from the pizza to the baking place once the door opens, then to the
        // door IK position once the flag is set. All indicators are cleared when the door closes
        // again.
        yield return new WaitUntil(() => ovenDoor.Info.FridgeOpened);
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(pizaBakingPlace);
        yield return new WaitUntil(() => pizaPlaceToBake);
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(OvenDoorIkPos);
        yield return new WaitUntil(() => !ovenDoor.Info.FridgeOpened);
        Manager.manager.RemoveAllIndicators();
    }

    //called on oven pizza baking completed
    void changePizzaOnBake()
    {
        // Hides the raw pizza and shows the baked one in its place, then points slot 0 at it and
        // turns on order placing.
        OrgPizza.SetActive(false);
        BakedPizza.SetActive(true);
        Dialogue.DLG.UpdateDlg("Pizza Is Baked. Serve The Pizza To Customers.");
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(BakedPizza.transform);
        Manager.manager.OrderPlacing();
        Manager.manager.ShowAnalyticThisLevel("Pizza_Baked");
    }

    // called by oven door script on open
    public void PutToBake()
    {
        pizaPlaceToBake = true;
    }

    //called on player enter and exit call point in order placing 
    public void PointToOrderPlacingPosition()
    {
        LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(Manager.manager.generalOrderPlacingPositions);
    }

    bool left;
    bool right;
    /// <summary>
    /// Waits until either hand holds a Sauce, then runs one check per hand and stops both handles
    /// as soon as either flag is set. Both flags are reset first, so an earlier match does not end
    /// the wait at once.
    /// </summary>
    IEnumerator WaitUntilSaucePicked(string name)
    {
        yield return new WaitUntil(() => chef.curPicked.GetComponent<Sauce>() != null || chef.leftCurPicked.GetComponent<Sauce>() != null);
  
        left = false;
        right = false;
        Coroutine leftsauceCheck = StartCoroutine(LefthandSauceCheck(name));
        Coroutine rightsauceCheck = StartCoroutine(RighthandSauceCheck(name));
        
        yield return new WaitUntil(() => left || right);
        StopCoroutine(leftsauceCheck);
        StopCoroutine(rightsauceCheck);
    }

    IEnumerator LefthandSauceCheck(string name)
    {
        Sauce s = null;
        left = false;
        yield return new WaitUntil(() => chef.leftCurPicked.GetComponent<Sauce>() != null);
        s = chef.leftCurPicked.GetComponent<Sauce>();
        // Compares the GameObject name of the held Sauce with the requested name. On a mismatch,
        // it waits until that hand holds something other than this sauce, then starts a fresh
        // check, which resets the flag.
        if (s.name == name)
            left = true;
        else
        {
            yield return new WaitUntil(() => chef.leftCurPicked.GetComponent<Sauce>() != s);
            StartCoroutine(LefthandSauceCheck(name));
        }
    }
    IEnumerator RighthandSauceCheck(string name)
    {
        Sauce s = null;
        right = false;
        yield return new WaitUntil(() => chef.curPicked.GetComponent<Sauce>() != null);
        s = chef.curPicked.GetComponent<Sauce>();
        if (s.name == name)
            right = true;
        else
        {
            yield return new WaitUntil(() => chef.curPicked.GetComponent<Sauce>() != s);
            StartCoroutine(RighthandSauceCheck(name));
        }
    }

}
