/*
 * Makes the chef reach for a hit door with one hand, then open or close it. The chef leans in
 * while that hand's IK weights rise for one second. The door's tween is then toggled, along with
 * its FridgeOpened flag and its closing object's tag, and the weights are released. The chef's
 * hand target and its lerp coroutine handles are shared with ChefController. A serializable
 * ingredient record sits alongside.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Xml.Serialization;
using UnityEngine.Events;

public class FridgeOpener : MonoBehaviour
{
    public bool FridgeOpened;
    public Transform IKPos, ClosingIkPos;
    public TweenRotation FridgeDoorTween;
    public GameObject ClosingTagObject;

    /// <summary>
    /// OpenOrClose sets these, and the coroutine copies them at once, since StartCoroutine runs it
    /// synchronously up to its first yield.
    /// </summary>
    private OpenningObject curObjectOpenning;
    private OpenningObjectInfo curObject;

    [Header("Internal Use")]
    public ChefController myController;

    /// <summary>
    /// Each handle is stored both here and in the controller's matching hand lerp field, so a later
    /// opening by the same hand can stop it.
    /// </summary>
    Coroutine leftPositionLerp, leftRotationLerp, rightPositionLerp, rightRotationLerp;

	// Use this for initialization
	void Start ()
    {
        // Must be found before OpenOrClose is called, because every reach and release runs on this
        // controller.
        myController = GetComponent<ChefController>();
	}

    /// <summary>
    /// The hit collider must carry an OpenningObject on itself or on an ancestor; left picks which
    /// hand reaches.
    /// </summary>
    public void OpenOrClose(bool left, RaycastHit hit)
    {
        curObjectOpenning = hit.collider.GetComponentInParent<OpenningObject>();
        curObject = curObjectOpenning.Info;
        StartCoroutine(FridgeOpening(left));
    }

    IEnumerator FridgeOpening(bool left)
    {
        // Each opening keeps its own door, so a door opened meanwhile by the other hand isn't
        // toggled by this one.
        OpenningObject curObjectOpenning = this.curObjectOpenning;
        OpenningObjectInfo curObject = this.curObject;
        if (left)
        {
            // The target comes from the state when the reach starts: ClosingIkPos for an open
            // door, IKPos for a closed one.
            myController.leftStickTarget = curObject.FridgeOpened ? curObject.ClosingIkPos : curObject.IKPos;

            // Earlier reach coroutines are stopped so two lerps never fight over the same weight;
            // the position and rotation lerps are always set together.
            if (leftPositionLerp != null)
            {
                myController.StopCoroutine(leftPositionLerp);
                myController.StopCoroutine(leftRotationLerp);
            }
            // These run on myController, so they have to be stopped through myController and not
            // through this component.
            leftPositionLerp = myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(1, 1f, 0.01f));
            leftRotationLerp = myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(1, 1f, 0.01f));
            myController.StartCoroutine(myController.LeanForward(true, myController.leftStickTarget));
            yield return new WaitForSeconds(1f);

            // The flag is read again after the wait, so the toggle follows the state at this
            // moment, even if another opening changed it during the reach.
            if(!curObject.FridgeOpened)
            {
                curObjectOpenning.TweenResetToBegining();
                curObjectOpenning.TweenPlayForward();
                curObject.FridgeOpened = true;
                // The closing object is tagged "Fridge" while the door is open and "Untagged" once
                // it is closed; doors with no closing object skip the retag.
                if(curObject.ClosingTagObject != null)
                    curObject.ClosingTagObject.tag = "Fridge";
            }
            else
            {
                curObjectOpenning.TweenPlayReverse();
                curObject.FridgeOpened = false;
                if (curObject.ClosingTagObject != null)
                    curObject.ClosingTagObject.tag = "Untagged";
            }

            // The reach lerps are stopped before the release lerps start, so the two never drive
            // the same weight at once.
            myController.StopCoroutine(leftPositionLerp);
            myController.StopCoroutine(leftRotationLerp);
            leftPositionLerp = myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(0, 2f, 0.01f));
            leftRotationLerp = myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(0, 2f, 0.01f));
        }
        else
        {
            // Mirrors the left branch, using the right hand's target, lerp fields and stored
            // handles.
            myController.rightStickTarget = curObject.FridgeOpened ? curObject.ClosingIkPos : curObject.IKPos;

            if (rightPositionLerp != null)
            {
                myController.StopCoroutine(rightPositionLerp);
                myController.StopCoroutine(rightRotationLerp);
            }
            rightPositionLerp = myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(1, 1f, 0.01f));
            rightRotationLerp = myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(1, 1f, 0.01f));
            myController.StartCoroutine(myController.LeanForward(false, myController.rightStickTarget));
            yield return new WaitForSeconds(1f);

            if (!curObject.FridgeOpened)
            {
                curObjectOpenning.TweenResetToBegining();
                curObjectOpenning.TweenPlayForward();
                curObject.FridgeOpened = true;
                if (curObject.ClosingTagObject != null)
                    curObject.ClosingTagObject.tag = "Fridge";
            }
            else
            {
                curObjectOpenning.TweenPlayReverse();
                curObject.FridgeOpened = false;
                if (curObject.ClosingTagObject != null)
                    curObject.ClosingTagObject.tag = "Untagged";
            }

            myController.StopCoroutine(rightPositionLerp);
            myController.StopCoroutine(rightRotationLerp);
            rightPositionLerp = myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(0, 2f, 0.01f));
            rightRotationLerp = myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(0, 2f, 0.01f));
        }

        // The target is cleared after one more second, partway through the two second release, on
        // the hand that was used.
        yield return new WaitForSeconds(1f);
        if (left)
            myController.leftStickTarget = null;
        else
            myController.rightStickTarget = null;
    }
}

/// <summary>
/// Serializable plain class, so its fields, including the UnityEvent, are saved and edited in the
/// inspector wherever it is used as a field.
/// </summary>
[System.Serializable]
public class RequiredIngredients
{
    public bool added;
    public string RecipeIng;
    public bool Dummy;
    public GameObject Hint;
    public string Guidence;

    public UnityEvent OnIngredientAdd;
}
