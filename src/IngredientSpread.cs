/*
 * Starts and stops spreading for whichever hand holds an IngredientToSpread, checking the left
 * hand first. SpreadProcessing points that hand's IK at a stick target, waits for the controller's
 * weight blend to finish, then starts dropping and enables the target's Animator. EndSpreading
 * reverses this for both hands. The lerp coroutines run on the ChefController, so they are also
 * stopped there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngredientSpread : MonoBehaviour
{
    public Transform LeftIkPos, RightIkPos;
    public IngredientToSpread ingToSprd;
    public ChefController myController;
    private Coroutine leftPositionLerp, leftRotationLerp, rightPositionLerp, rightRotationLerp;
    /// <summary>
    /// Set before the blend is awaited, so EndSpreading can cancel a spread that is still blending
    /// in.
    /// </summary>
    private bool spreading = false;

    // Start is called before the first frame update
    void Start()
    {
        myController = GetComponent<ChefController>();
    }

    public void SpreadIngredients()
    {
        StartCoroutine(SpreadProcessing());
    }

    IEnumerator SpreadProcessing()
    {
        // if left hand is holding the spreading plate
        if (myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<IngredientToSpread>())
        {
            ingToSprd = myController.leftCurPicked.GetComponent<IngredientToSpread>();
            myController.leftStickTarget = LeftIkPos;
            leftPositionLerp = myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(1, 3, 0.01f));
            spreading = true;
            // Dropping starts only after this blend coroutine finishes.
            yield return leftPositionLerp;
            ingToSprd.Spread(true);
            LeftIkPos.GetComponent<Animator>().enabled = true;
            yield break;
        }

        if (myController.curPicked != null && myController.curPicked.GetComponent<IngredientToSpread>())
        {
            ingToSprd = myController.curPicked.GetComponent<IngredientToSpread>();
            myController.rightStickTarget = RightIkPos;
            rightPositionLerp = myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(1, 3, 0.01f));
            spreading = true;
            yield return rightPositionLerp;
            ingToSprd.Spread(true);
            RightIkPos.GetComponent<Animator>().enabled = true;
            yield break;
        }

        // Reached only when neither hand holds an IngredientToSpread.
        WarningText.warning.ShowWarning("Pick Up Any Ingredient First.", 2);
    }

    public void EndSpreading()
    {
        // Without an active spread there is nothing to undo, so lerps and weights are left alone.
        if (!spreading)
        {
            return;
        }

        if(ingToSprd!=null)
        {
            if (leftPositionLerp != null)
            {
                myController.StopCoroutine(leftPositionLerp);
            }

            if (rightPositionLerp != null)
            {
                myController.StopCoroutine(rightPositionLerp);
            }


            spreading = false;
            ingToSprd.Spread(false);
            // Both Animators and both weights are reset, whichever hand was spreading.
            RightIkPos.GetComponent<Animator>().enabled = false;
            LeftIkPos.GetComponent<Animator>().enabled = false;

            myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(0, 3, 0.01f));
            myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(0, 3, 0.01f));
            myController.leftStickTarget = null;
            myController.rightStickTarget = null;
        }
    }

}
