/*
 * Drives the chef's pouring pose and the bottle's pour. SuacingCall starts a coroutine that checks
 * the left hand's picked object first, then the right hand's. For the first one holding a Sauce,
 * it turns the player, switches to the chopping hierarchy and the Camera1 layer, sets that hand's
 * IK target and starts its weight lerps, then pours once the rotation lerp ends. EndSaucing undoes
 * this: it stops the stored lerps, stops pouring, starts lerps with 0, clears both stick targets
 * and restores the original hierarchy and the Camera2 layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SauceControl : MonoBehaviour
{
    public Transform LeftIkPos; // reference to ik pivot transform to show the human pouring
    public Transform RightIkPos;
    public Sauce sauce;    //declaration of the Sauce component to interact with
    public bool saucing = false;   //flag for checking saucing 
    public ChefController myController;
    public Choping myChopingController;
    /// <summary>
    /// These are handles to lerps started from this script; they run on myController, so they have
    /// to be stopped through it.
    /// </summary>
    private Coroutine leftPositionLerp;
    private Coroutine leftRotationLerp;
    private Coroutine rightPositionLerp;
    private Coroutine rightRotationLerp;
    // Start is called before the first frame update
    void Start()
    {   
        myController = GetComponent<ChefController>();
        myChopingController = GetComponent<Choping>();
    }

    public void SuacingCall(){
        StartCoroutine(SaucingProcess());
    }

    public void EndSaucing(){
        // Calls are ignored when no pour was set up, so ending twice, or ending before a bottle
        // was found, does nothing.
        if(!saucing){
            return;
        }
        if(leftPositionLerp != null){
            myController.StopCoroutine(leftPositionLerp);
        }
        if(leftRotationLerp != null){
            myController.StopCoroutine(leftRotationLerp);
        }
        if(rightPositionLerp != null){
            myController.StopCoroutine(rightPositionLerp);
        }
        if(rightRotationLerp != null){
            myController.StopCoroutine(rightRotationLerp);
        }
        saucing = false;
        sauce.PourSauce(false);
        // This also overwrites the controller's own handles for each weight with the new lerps.
        myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(0,3,0.01f));
        myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(0,3,0.01f));
        myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(0,3,0.01f));
        myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(0,3,0.01f));
        GeneralMethods.ChangeLayer(gameObject, "Camera2", true);
        myController.leftStickTarget = null;
        myController.rightStickTarget = null;
        myChopingController.SetOrignalHierarchy();
    }
    private IEnumerator SaucingProcess(){
        // The left hand takes priority when both hands hold a sauce bottle.
        if(myController.leftCurPicked != null && myController.leftCurPicked.GetComponent<Sauce>() ){
            myChopingController.fpsController.SetRotation(Quaternion.Euler(new Vector3(0,-90,0)));
            myChopingController.SetChoppingHierarchy();
            GeneralMethods.ChangeLayer(gameObject, "Camera1", true);
            sauce = myController.leftCurPicked.GetComponent<Sauce>();
            myController.leftStickTarget = LeftIkPos;
            // Earlier lerps for this hand are stopped so that two coroutines don't drive the same
            // weight.
            if(leftPositionLerp != null){
                myController.StopCoroutine(leftPositionLerp);
            }
            if(leftRotationLerp != null){
                myController.StopCoroutine(leftRotationLerp);
            }
            leftPositionLerp = myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(1,3,0.01f));
            leftRotationLerp = myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(1,1.5f,0.01f));
            // The flag is set before the wait, so EndSaucing still works during the arm movement.
            saucing = true;
            // Pouring starts only after the rotation lerp finishes; that lerp was started with 1.5
            // rather than 3.
            yield return leftRotationLerp;
            sauce.PourSauce(true);
            
        }else if(myController.curPicked != null && myController.curPicked.GetComponent<Sauce>() ){
            myChopingController.fpsController.SetRotation(Quaternion.Euler(new Vector3(0,-90,0)));
            myChopingController.SetChoppingHierarchy();
            GeneralMethods.ChangeLayer(gameObject, "Camera1", true);
            sauce = myController.curPicked.GetComponent<Sauce>();
            myController.rightStickTarget = RightIkPos;
            if(rightPositionLerp != null){
                myController.StopCoroutine(rightPositionLerp);
            }
            if(rightRotationLerp != null){
                myController.StopCoroutine(rightRotationLerp);
            }
            rightPositionLerp = myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(1,3,0.01f));
            rightRotationLerp = myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(1,1.5f,0.01f));
            saucing = true;
            yield return rightRotationLerp;
            sauce.PourSauce(true);
        }else {
            // Neither hand holds a Sauce, so nothing changes and saucing stays false.
            WarningText.warning.ShowWarning("Pick Up A Sauce Bottle First", 2f);
        }
        
        
    }
}
