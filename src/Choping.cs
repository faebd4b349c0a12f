/*
 * Drives a two-handed chopping mode. StartChoping first checks that the left hand holds an object
 * with FruitInfo and the right hand holds a Knife. It then turns the player, gives myController
 * this object's hand points as IK targets and raises the IK weights. While chopping is true,
 * TrackHandPoints copies those points to myController every frame, Slice plays the knife tweens
 * and asks the fruit for a slice, and checkRemaingSlices waits for the fruit's slice count to
 * reach zero. EndChoping lowers the weights, restores the camera hierarchy and controls, and
 * clears the IK targets two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Choping : MonoBehaviour
{
    /// <summary>
    /// Set once StartChoping's hand checks pass and cleared by EndChoping; TrackHandPoints loops
    /// only while it is true, and the start and end buttons are set from it.
    /// </summary>
    public bool chopping;
    /// <summary>
    /// Given to myController as stick targets; rightHandPoint is moved onto the fruit's knife IK
    /// point when chopping starts and again after each slice.
    /// </summary>
    public Transform leftHandPoint;
    public Transform rightHandPoint;

    [Space(10)]
    [Header("On Off Objects")]
    public GameObject choppingBtn;
    public GameObject endBtn;
    public GameObject SliceBtn;
    /// <summary>
    /// Hidden while chopping and shown again afterwards by ControlsOnOff.
    /// </summary>
    public GameObject[] OnChopControlsOff;
    public GameObject leftCrossHair;
    public GameObject rightCrossHair;

    /// <summary>
    /// Only one of these is toggled, chosen by Manager.manager.LevelNum being 1 or 5; any other
    /// level toggles neither.
    /// </summary>
    public GameObject EndActionBtnLevel1;
    public GameObject EndActionBtnLevel5;

    [Space(10)]
    [Header("Slice Tweens")]
    public TweenPosition slicePositionCont;
    public TweenRotation sliceRotationCont;

    [Space(10)]
    [Header("Choping Hierarchy Elements")]
    public Transform[] Cameras;
    public Transform OrgParent;

    [Space(10)]
    [Header("Internal Use")]
    public FirstPersonController fpsController;
    public ChefController myController;
    public Animator anim;
    public FruitInfo curFruit;

    [Space(10)]
    [Header("Sound")]
    public AudioSource source;
    public AudioClip peelingClip;

    /// <summary>
    /// Handles to the weight-raising lerps started on myController, kept so EndChoping can stop
    /// them before it starts the fade-out lerps.
    /// </summary>
    Coroutine rightPositionLerp;
    Coroutine leftPositionLerp;
    Coroutine rightRotationLerp;
    Coroutine leftRotationLerp;
    /// <summary>
    /// Local positions recorded once in Start, so ResetPos can undo movement made while this object
    /// and the cameras were reparented.
    /// </summary>
    Vector3 cam1Pos;
    Vector3 cam2Pos;
    Vector3 armPos;

    // Use this for initialization
    void Start()
    {
        // Runs before any reparenting, so OrgParent and the stored positions describe the layout
        // at scene start.
        myController = GetComponent<ChefController>();
        fpsController = GetComponentInParent<FirstPersonController>();
        anim = GetComponent<Animator>();
        OrgParent = transform.parent;
        endBtn.SetActive(false);
        armPos = transform.localPosition;
        cam1Pos = Cameras[0].localPosition;
        cam2Pos = Cameras[1].localPosition;
    }

    public void StartChopingCall()
    {
        StartCoroutine(StartChoping());
    }

    /// <summary>
    /// The hand checks run in order; each failure shows a three-second warning and ends the
    /// coroutine before any state changes. Example: fruit in the left hand and an empty right hand
    /// gives "Pick Up Knife In Your Right Hand To Chop" and nothing else happens.
    /// </summary>
    public IEnumerator StartChoping()
    {
        if (myController.leftCurPicked != null)
        {
            if (myController.leftCurPicked.GetComponent<FruitInfo>())
            {
                curFruit = myController.leftCurPicked.GetComponent<FruitInfo>();
            }
            else
            {
                WarningText.warning.ShowWarning("You Have No Choppable Object In Your Left Hand", 3f);
                yield break;
            }
        }
        else
        {
            WarningText.warning.ShowWarning("Pick Up Something In Your Left Hand To Chop", 3f);
            yield break;
        }
        if (myController.curPicked != null)
        {
            if (myController.curPicked.GetComponent<Knife>())
            {
            }
            else
            {
                WarningText.warning.ShowWarning("You Do Not Have Knife In Your Right Hand", 3f);
                yield break;
            }
        }
        else
        {
            WarningText.warning.ShowWarning("Pick Up Knife In Your Right Hand To Chop", 3f);
            yield break;
        }
        // The player is turned to a yaw of -90 degrees and given half a second before the hand
        // points are placed.
        fpsController.SetRotation(Quaternion.Euler(new Vector3(0, -90, 0)));
        yield return new WaitForSeconds(0.5f);

        rightHandPoint.position = curFruit.myKnifeIkPoint.position;
        // A clearing still pending from a chop ended just before would drop these targets.
        CancelInvoke("NullifyIK");
        myController.leftStickTarget = leftHandPoint;
        myController.rightStickTarget = rightHandPoint;
        // Each lerp handle is stored both here and on myController; EndChoping makes the same four
        // calls with a target of 0f to fade the weights back out.
        rightPositionLerp = myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(1f, 1, 0.01f));
        leftPositionLerp = myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(1f, 1, 0.01f));
        rightRotationLerp = myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(1f, 1, 0.01f));
        leftRotationLerp = myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(1f, 1, 0.01f));
        chopping = true;
        leftCrossHair.SetActive(false);
        rightCrossHair.SetActive(false);
        // Called before checkRemaingSlices starts waiting on curFruit.NumOfSlices.
        curFruit.SliceCounter();
        // Both buttons follow chopping, so exactly one of them is shown.
        choppingBtn.SetActive(!chopping);
        endBtn.SetActive(chopping);
        // Stopping this component's coroutines before starting the per-frame loops cancels any
        // slice in progress and any earlier hand-tracking or slice-count loop; the IK lerps survive
        // because they run on myController.
        StopAllCoroutines();
        StartCoroutine(TrackHandPoints());
        StartCoroutine(checkRemaingSlices());
        // Delayed by 0.1 s through Invoke, which the StopAllCoroutines above does not cancel.
        Invoke("SetChoppingHierarchy", 0.1f);
        SliceBtn.SetActive(true);
        ControlsOnOff(false);
    }

    void ControlsOnOff(bool status)
    {
        for (int i = 0; i < OnChopControlsOff.Length; i++)
        {
            OnChopControlsOff[i].SetActive(status);
        }
        if (Manager.manager.LevelNum == 1)
        {
            EndActionBtnLevel1.SetActive(status);
        }
        else if (Manager.manager.LevelNum == 5)
        {
            EndActionBtnLevel5.SetActive(status);
        }
    }
    /// <summary>
    /// Runs from the end button or from checkRemaingSlices. NullifyIK is delayed 2 s so the targets
    /// stay set while the weights fade to zero; a new StartChoping cancels that pending call.
    /// </summary>
    public void EndChoping()
    {
        Invoke("NullifyIK", 2f);
        // The raising lerps are stopped first so they do not compete with the fade-out lerps
        // started next.
        myController.StopCoroutine(rightPositionLerp);
        myController.StopCoroutine(leftPositionLerp);
        myController.StopCoroutine(rightRotationLerp);
        myController.StopCoroutine(leftRotationLerp);
        myController.rightHandPLerp = myController.StartCoroutine(myController.LerpRightPWeight(0f, 2, 0.01f));
        myController.leftHandPLerp = myController.StartCoroutine(myController.LerpLeftPWeight(0f, 2, 0.01f));
        myController.rightHandRLerp = myController.StartCoroutine(myController.LerpRightRWeight(0f, 2, 0.01f));
        myController.leftHandRLerp = myController.StartCoroutine(myController.LerpLeftRWeight(0f, 2, 0.01f));
        chopping = false;
        leftCrossHair.SetActive(true);
        rightCrossHair.SetActive(true);
        choppingBtn.SetActive(!chopping);
        endBtn.SetActive(chopping);
        // This also ends the hand-tracking loop and the remaining-slices check; chopping is already
        // false by this point.
        StopAllCoroutines();
        SetOrignalHierarchy();
        SliceBtn.SetActive(false);
        ControlsOnOff(true);
    }

    void NullifyIK()
    {
        myController.leftStickTarget = null;
        myController.rightStickTarget = null;
    }

    /// <summary>
    /// Ends when chopping turns false or when StopAllCoroutines runs on this component.
    /// </summary>
    IEnumerator TrackHandPoints()
    {
        while (chopping)
        {
            myController.lPos = leftHandPoint.position;
            myController.rPos = rightHandPoint.position;
            yield return null;
        }
    }

    public void Slice()
    {
        StartCoroutine(SliceProcess());
    }

    /// <summary>
    /// The slice button is hidden for the whole stroke, so Slice cannot start a second stroke
    /// midway. The slice is generated after the position tween's duration, the tweens then play
    /// back, and 0.25 s later the right hand point is aimed at the fruit's knife point again before
    /// the button returns.
    /// </summary>
    IEnumerator SliceProcess()
    {
        SliceBtn.SetActive(false);
        slicePositionCont.PlayForward();
        sliceRotationCont.PlayForward();
        if (source != null)
        {
            source.PlayOneShot(peelingClip);
        }
        yield return new WaitForSeconds(slicePositionCont.duration);
        curFruit.GenerateSlice();

        slicePositionCont.PlayReverse();
        sliceRotationCont.PlayReverse();
        yield return new WaitForSeconds(0.25f);
        rightHandPoint.position = curFruit.myKnifeIkPoint.position;
        SliceBtn.SetActive(true);
    }

    /// <summary>
    /// Holds the camera, moves both cameras up to OrgParent and detaches this object, so the arm
    /// and the cameras no longer move together.
    /// </summary>
    public void SetChoppingHierarchy()
    {
        fpsController.HoldCameraPosition(true);
        Cameras[0].parent = OrgParent;
        Cameras[1].parent = OrgParent;
        transform.parent = null;
    }

    /// <summary>
    /// Reverses SetChoppingHierarchy in the opposite order and zeroes the local rotation, so the
    /// arm faces along its parent again.
    /// </summary>
    public void SetOrignalHierarchy()
    {
        transform.parent = OrgParent;
        Cameras[0].parent = transform;
        Cameras[1].parent = transform;
        fpsController.HoldCameraPosition(false);
        transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Started with the chop. Once the fruit reports zero slices, it ends chopping, drops the fruit
    /// from the left hand and calls LastSliceInclusion.
    /// </summary>
    IEnumerator checkRemaingSlices()
    {
        yield return new WaitUntil(() => curFruit.NumOfSlices == 0);
        EndChoping();
        DropInHandSlice();
        curFruit.LastSliceInclusion();
    }

    /// <summary>
    /// Clears the left grab animation flag and the controller's left-hand state so the hand can
    /// pick up again; DropMe is passed 1.
    /// </summary>
    public void DropInHandSlice()
    {
        anim.SetBool("L_Grab", false);
        curFruit.GetComponent<Pickable>().DropMe(1);
        myController.leftHandOccupied = false;
        myController.leftCurPicked = null;
    }

    public void ResetPos()
    {
        transform.localPosition = armPos;
        Cameras[0].localPosition = cam1Pos;
        Cameras[1].localPosition = cam2Pos;
    }
}
