/*
 * Runs an ingredient-by-ingredient recipe in which Recipee lists the steps in order and curNumIng
 * is the index of the step now expected. An ingredient that enters the trigger is accepted only if
 * its name matches that step. An accepted ingredient loses its Rigidbody, snaps to the step's Hint
 * pose, and the index moves on, showing the next hint and guidance text. When indicatorOn is set,
 * two coroutines per step watch the chef's right and left hands and place a LevelIndicatorManager
 * indicator on the hint once a matching ingredient is held. recipePrepared turns true when the
 * index reaches the end of Recipee.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dish : MonoBehaviour {

    /// <summary>
    /// Ordered recipe steps. Start reads Recipee[0] without a length check, so the array needs at
    /// least one entry.
    /// </summary>
    public RequiredIngredients[] Recipee;
    /// <summary>
    /// Names that CheckDishPrepared compares position by position against the names in addedIngs.
    /// </summary>
    public string[] Recipe;
    /// <summary>
    /// Index of the next step to fill. It equals Recipee.Length once every step has been added.
    /// </summary>
    public int curNumIng = 0;
    /// <summary>
    /// Accepted ingredients in order. The last entry also keeps the same object from being counted
    /// twice in a row.
    /// </summary>
    public List<Ingredient> addedIngs;
    public bool recipePrepared = false;
    public ChefController chef;
    public bool indicatorOn;
    /// <summary>
    /// Picks the replacing-indicator method (0, 1 or 2) that the hand coroutines call when
    /// ReplacingInd is set. Any other value adds no indicator.
    /// </summary>
    public int indicatorInd;
    public bool ReplacingInd;
    Pickable pickedInfo;
    /// <summary>
    /// Handles for the current step's hand-watching coroutines, kept so they can be stopped once
    /// the step is filled or the dish matches.
    /// </summary>
    Coroutine leftHandCheck, rightHandCheck;

    void Start ()
    {
        curNumIng = 0;
        if (!string.IsNullOrEmpty(Recipee[curNumIng].Guidence))
        {
            Dialogue.DLG.UpdateDlg(Recipee[curNumIng].Guidence);
        }
        // The watchers start only when the first step has a Hint, because a match places the
        // indicator on that Hint's transform.
        if (indicatorOn && Recipee[curNumIng].Hint != null)
        {
            leftHandCheck = StartCoroutine(checkIngredientPickingInLeftHand(Recipee[curNumIng]));
            rightHandCheck = StartCoroutine(checkIngredientPickingInRightHand(Recipee[curNumIng]));
        }
        addedIngs = new List<Ingredient>();
    }

    /// <summary>
    /// The guards run in order: disabled Ingredient, same object as the last one added, recipe
    /// already complete, then name mismatch. For example, with 3 steps and curNumIng 2, a matching
    /// ingredient is added, curNumIng becomes 3, recipePrepared is set, and no guidance is shown
    /// because the index check before the dialogue fails.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<Ingredient>())
        {
            Ingredient ingredient = collider.GetComponent<Ingredient>();
            if (!ingredient.enabled)
                return;
            // If two consecutive steps use the same name, this stops one re-entering collider from
            // filling both.
            if (addedIngs.Count > 0 && ingredient == addedIngs[addedIngs.Count - 1])
            {
                return;
            }
            if (curNumIng >= Recipee.Length)
            {
                return;
            }
            // Matching uses the GameObject name and is exact and case-sensitive.
            if (ingredient.name.Equals(Recipee[curNumIng].RecipeIng) == false)
            {
                return;
            }
            if (collider.GetComponent<Rigidbody>())
            {
                // Removing the Rigidbody keeps physics from moving the ingredient away from the
                // hint pose it is snapped to below.
                Destroy(collider.GetComponent<Rigidbody>());
            }
            if (indicatorOn)
            {
                // Stops this step's watchers so they cannot add an indicator for a step that is
                // already filled.
                if (leftHandCheck != null)
                    StopCoroutine(leftHandCheck);
                if (rightHandCheck != null)
                    StopCoroutine(rightHandCheck);
            }
            addedIngs.Add(ingredient);
            // Coroutines waiting on this step read this flag after the hand empties and stop
            // looping when it is set.
            Recipee[curNumIng].added = true;
            if (Recipee[curNumIng].OnIngredientAdd != null)
            {
                Recipee[curNumIng].OnIngredientAdd.Invoke();
                Manager.manager.ShowAnalyticThisLevel(Recipee[curNumIng].RecipeIng + "_Added");
                // Dummy only has an effect when OnIngredientAdd is set. In that case the added
                // object is hidden.
                if(Recipee[curNumIng].Dummy)
                    ingredient.gameObject.SetActive(false);
            }
            if (Recipee[curNumIng].Hint != null)
            {
                collider.transform.position = Recipee[curNumIng].Hint.transform.position;
                collider.transform.rotation = Recipee[curNumIng].Hint.transform.rotation;
                Recipee[curNumIng].Hint.SetActive(false);
            }
            curNumIng++;
            if (curNumIng == Recipee.Length)
            {
                recipePrepared = true;
            }
            else if (Recipee[curNumIng].Hint != null)
            {
                Recipee[curNumIng].Hint.SetActive(true);
                // The next hint is shown and tagged "Dropable" only when that step has a Hint.
                // Steps without one get no watchers.
                Recipee[curNumIng].Hint.tag = "Dropable";
                if (indicatorOn)
                {
                    leftHandCheck = StartCoroutine(checkIngredientPickingInLeftHand(Recipee[curNumIng]));
                    rightHandCheck = StartCoroutine(checkIngredientPickingInRightHand(Recipee[curNumIng]));
                }
            }
            // The index check avoids reading past the end of Recipee after the last step.
            if (curNumIng < Recipee.Length && !string.IsNullOrEmpty(Recipee[curNumIng].Guidence))
            {
                Dialogue.DLG.UpdateDlg(Recipee[curNumIng].Guidence);
            }
        }
    }

    /// <summary>
    /// Compares each Recipe name with the addedIngs entry at the same index and stops at the first
    /// mismatch. addedIngs needs at least Recipe.Length entries or the indexing throws. An empty
    /// Recipe leaves isMatched false.
    /// </summary>
    void CheckDishPrepared()
    {
        bool isMatched = false;
        for (int ind = 0; ind < Recipe.Length; ind++)
        {
            if (Recipe[ind].Equals(addedIngs[ind].name))
            {
                isMatched = true;
            }
            else
            {
                isMatched = false;
                break;
            }
        }
        // A match also stops both hand watchers and sends an analytics event named after this
        // GameObject.
        if (isMatched)
        {
            recipePrepared = true;
            if (leftHandCheck != null)
            {
                StopCoroutine(leftHandCheck);
            }
            if(rightHandCheck != null)
            {
                StopCoroutine(rightHandCheck);
            }
            Manager.manager.ShowAnalyticThisLevel(gameObject.name + "_Recipe_Prepared");
        }
        else
        {
            recipePrepared = false;
        }
    }

    /// <summary>
    /// Waits until the right hand holds something. If it is an ingredient whose name matches the
    /// current step, it adds an indicator at the step's Hint and ends. Otherwise it waits for the
    /// hand to empty, ends if the step has been added meanwhile, and loops to wait for the next
    /// pickup if not.
    /// </summary>
    IEnumerator checkIngredientPickingInRightHand(RequiredIngredients ing)
    {
        bool ingredientMatched = false;
        do
        {
            yield return new WaitUntil(() => chef.curPicked != null);
            if (chef.curPicked.GetComponent<Ingredient>())
            {
                if (chef.curPicked.GetComponent<Ingredient>().name == Recipee[curNumIng].RecipeIng)
                {
                    if (ReplacingInd)
                    {
                        switch (indicatorInd)
                        {
                            case 0:
                                LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(Recipee[curNumIng].Hint.transform);
                                break;
                            case 1:
                                LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(Recipee[curNumIng].Hint.transform);
                                break;
                            case 2:
                                LevelIndicatorManager.lvlIndMgr.AddTwoReplacingIndicator(Recipee[curNumIng].Hint.transform);
                                break;
                        }
                    }
                    else
                    {
                        LevelIndicatorManager.lvlIndMgr.AddToList(Recipee[curNumIng].Hint.transform);
                        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
                    }
                    ingredientMatched = true;
                    break;
                }
                else
                {
                    // Waiting for the drop before checking again keeps a held wrong item from
                    // being re-examined every frame.
                    yield return new WaitUntil(() => chef.curPicked == null);
                    if (ing.added)
                    {
                        ingredientMatched = true;
                    }
                    else
                    {
                        ingredientMatched = false;
                    }
                }
            }
            else
            {
                yield return new WaitUntil(() => chef.curPicked == null);
                if (ing.added)
                {
                    ingredientMatched = true;
                }
                else
                {
                    ingredientMatched = false;
                }
            }
        } while (!ingredientMatched);
    }

    /// <summary>
    /// Same flow as the right-hand watcher but reads chef.leftCurPicked. The two run together, so
    /// each can add an indicator on its own.
    /// </summary>
    IEnumerator checkIngredientPickingInLeftHand(RequiredIngredients ing)
    {
        bool ingredientMatched = false;
        do
        {
            yield return new WaitUntil(() => chef.leftCurPicked != null);
            if (chef.leftCurPicked.GetComponent<Ingredient>())
            {
                if (chef.leftCurPicked.GetComponent<Ingredient>().name == Recipee[curNumIng].RecipeIng)
                {
                    if (ReplacingInd)
                    {
                        switch (indicatorInd)
                        {
                            case 0:
                                LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(Recipee[curNumIng].Hint.transform);
                                break;
                            case 1:
                                LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(Recipee[curNumIng].Hint.transform);
                                break;
                            case 2:
                                LevelIndicatorManager.lvlIndMgr.AddTwoReplacingIndicator(Recipee[curNumIng].Hint.transform);
                                break;
                        }
                    }
                    else
                    {
                        LevelIndicatorManager.lvlIndMgr.AddToList(Recipee[curNumIng].Hint.transform);
                        LevelIndicatorManager.lvlIndMgr.UpdateIndicator();
                    }
                    ingredientMatched = true;
                    break;
                }
                else
                {
                    yield return new WaitUntil(() => chef.leftCurPicked == null);
                    if (ing.added)
                    {
                        ingredientMatched = true;
                    }
                    else
                    {
                        ingredientMatched = false;
                    }
                }
            }
            else
            {
                yield return new WaitUntil(() => chef.leftCurPicked == null);
                if (ing.added)
                {
                    ingredientMatched = true;
                }
                else
                {
                    ingredientMatched = false;
                }
            }
        } while (!ingredientMatched);
    }
}
