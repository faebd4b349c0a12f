/*
 * Moves a character's hands with Animator IK to pick up and drop objects and to turn hearth
 * burners, and leans the whole body toward far targets. Public entry points start coroutines that
 * set a hand target and ramp that hand's IK weight with the Lerp*Weight coroutines. They then wait
 * for a flag such as rightHandOccupied or brunerGrabed to turn true before ramping back down.
 * OnAnimatorIK reads the weights and targets on each IK pass, so the coroutines only change shared
 * fields. Each weight has one Coroutine handle field, and its lerp stops the run stored there when
 * it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChefController : MonoBehaviour
{
    [Header("Right Hand Objects Picking")]
    public float rightHandPWeight;
    /// <summary>
    /// Rotation IK weight, applied only while rightStickTarget is set.
    /// </summary>
    public float rightHandRWeight;
    public float rightHandRange;
    /// <summary>
    /// LeanForward skips the lean when the camera is closer than this to the target.
    /// </summary>
    public float rightHandBentRange;
    public Transform pickingHand;
    public Transform[] InhandObjects;
    /// <summary>
    /// RightHandPicking waits for this to become true before lowering the reach, and its drop
    /// branch runs only while it is true.
    /// </summary>
    public bool rightHandOccupied;

    [Header("Left Hand Objects Picking")]
    public float leftHandPWeight;
    public float leftHandRWeight;
    public float leftHandRange;
    public float leftHandBentRange;
    public Transform leftPickingHand;
    public Transform[] leftInhandObjects;
    public bool leftHandOccupied;

    [Header("Hearth Interaction")]
    /// <summary>
    /// Used To Check It's Allready Grabed Bruner
    /// </summary>
   public bool brunerGrabed;

    [Header("For In Use")]
    [Tooltip("Auto Get On Runtime")]
    public Pickable curPicked;

    public Pickable leftCurPicked;

    [Tooltip("Auto Get When Picking Any Object With Righ Hand")]
    public Transform rightTarget;
    /// <summary>
    /// Fixed world point for the right hand. It is copied from the target once when picking, so a
    /// moving object is not followed. When dropping it is set 0.2 above the hit point.
    /// </summary>
    public Vector3 rPos;

    [Tooltip("Auto Get When Picking Any Object With Left Hand")]
    public Transform leftTarget;
    public Vector3 lPos;

    [Tooltip("Auto Get On Runtime")]
    public Camera mainCam;

    [Tooltip("Auto Get On Runtime")]
    public Animator animator;

    /// <summary>
    /// Handles of the running weight lerps; callers store each new lerp here so the next one can
    /// stop it.
    /// </summary>
    public Coroutine rightHandPLerp, leftHandPLerp;
    public Coroutine rightHandRLerp, leftHandRLerp;

    /// <summary>
    /// While this or leftStickTarget is set, OnAnimatorIK uses only the stick targets and skips the
    /// pick targets of both hands.
    /// </summary>
    public Transform rightStickTarget;

    public Transform leftStickTarget;
    // Start is called before the first frame update
    private void Start()
    {
        // The pick and hearth coroutines drive animator, so Start must have run before they are
        // called.
        animator = GetComponent<Animator>();
        mainCam = Camera.main;
    }

    public void Pick(RaycastHit hit)
    {
        StartCoroutine(RightHandPicking(hit));
    }

    public void LeftPick(RaycastHit hit)
    {
        StartCoroutine(LeftHandPicking(hit));
    }

    /// <summary>
    /// A hit on a "Pickable" collider reaches for it. Any other hit drops the held object at that
    /// point, but only while the hand is occupied; otherwise nothing happens.
    /// </summary>
    IEnumerator RightHandPicking(RaycastHit hit)
    {
        if (hit.collider.CompareTag("Pickable"))
        {
            curPicked = hit.collider.GetComponentInParent<Pickable>();
            animator.SetBool("Grab", true);
            animator.SetInteger("HoldIndex", curPicked.holdAnimationIndex);
            rightTarget = curPicked.transform;
            rPos = rightTarget.position;
            curPicked.RightGoingToPick = true;

            if (rightHandPLerp != null)
                StopCoroutine(rightHandPLerp);
            // Example: weight 0 to 1 at speed 1.5 with deltaTime 0.02 closes 3% of the gap per
            // frame. It ends near 0.99 after about 150 frames.
            rightHandPLerp = StartCoroutine(LerpRightPWeight(1, 1.5f, 0.01f));

            StartCoroutine(LeanForward(false, rightTarget, 0));

            // The reach is held at full weight until rightHandOccupied turns true; if it never
            // does, the hand stays reached out.
            yield return new WaitUntil(() => rightHandOccupied);

            if (rightHandPLerp != null)
                StopCoroutine(rightHandPLerp);
            rightHandPLerp = StartCoroutine(LerpRightPWeight(0f, 1.5f, 0.01f));
        }

        else if (rightHandOccupied)
        {
            rPos = hit.point + Vector3.up * 0.2f;
            if (rightHandPLerp != null)
                StopCoroutine(rightHandPLerp);
            // Yielding the lerp waits until the hand has fully reached the drop point before
            // releasing the object.
            yield return rightHandPLerp = StartCoroutine(LerpRightPWeight(1, 2f, 0.05f));

            animator.SetBool("Grab", false);
            if (curPicked != null)
                curPicked.DropMe();

            curPicked = null;
            yield return rightHandPLerp = StartCoroutine(LerpRightPWeight(0, 2f, 0.01f));
            // Cleared only after the hand has lowered, so a new drop cannot start during the
            // lowering.
            rightHandOccupied = false;
        }
    }

    /// <summary>
    /// Same steps as RightHandPicking, using the L_ animator parameters and the left-hand fields.
    /// </summary>
    IEnumerator LeftHandPicking(RaycastHit hit)
    {
        if (hit.collider.CompareTag("Pickable"))
        {
            leftCurPicked = hit.collider.GetComponentInParent<Pickable>();
            animator.SetBool("L_Grab", true);
            animator.SetInteger("L_HoldIndex", leftCurPicked.holdAnimationIndex);
            leftTarget = leftCurPicked.transform;
            lPos = leftTarget.position;
            leftCurPicked.LeftGoingToPick = true;

            if (leftHandPLerp != null)
                StopCoroutine(leftHandPLerp);
            leftHandPLerp = StartCoroutine(LerpLeftPWeight(1, 1.5f, 0.01f));

            StartCoroutine(LeanForward(true, leftTarget, 0));
            yield return new WaitUntil(() => leftHandOccupied);
            if (leftHandPLerp != null)
                StopCoroutine(leftHandPLerp);
            leftHandPLerp = StartCoroutine(LerpLeftPWeight(0f, 1.5f, 0.01f));
        }

        else if (leftHandOccupied)
        {
            lPos = hit.point + Vector3.up * 0.2f;
            if (leftHandPLerp != null)
                StopCoroutine(leftHandPLerp);
            yield return leftHandPLerp = StartCoroutine(LerpLeftPWeight(1, 2f, 0.05f));

            animator.SetBool("L_Grab", false);
            if (leftCurPicked != null)
                leftCurPicked.DropMe();

            leftCurPicked = null;
            yield return leftHandPLerp = StartCoroutine(LerpLeftPWeight(0, 2f, 0.01f));
            leftHandOccupied = false;
        }
    }

    //Called When Player want to Grab Hearth Bruner
    public void Hearth(RaycastHit hit, bool leftHand )
    {
       if(leftHand == false)
        StartCoroutine(TurnOnHearthRight(hit));
       else 
       StartCoroutine(TurnOnHearthLeft(hit));
    }

    /// <summary>
    /// Right-hand burner turn that sets the main camera's culling mask and reaches for the
    /// collider's own position, not a burner IK point.
    /// </summary>
    IEnumerator TurnOnHearth(RaycastHit hit)
    {
          Camera.main.cullingMask = 9;
          rightTarget = hit.collider.transform;
          rPos = rightTarget.position;
          hit.collider.GetComponent<HearthBurner>().goingToTurn = true;
          
          if (rightHandPLerp != null)
              StopCoroutine(rightHandPLerp);
          rightHandPLerp = StartCoroutine(LerpRightPWeight(1, 1f, 0.01f));

          StartCoroutine(LeanForward(false,rightTarget, 0));
          yield return new WaitUntil(() => brunerGrabed);
        
          animator.SetBool("Burner",true);
          yield return new WaitForSeconds(1);
          animator.SetBool("Burner", false);
          brunerGrabed = false;

          if (rightHandPLerp != null)
              StopCoroutine(rightHandPLerp);
          rightHandPLerp = StartCoroutine(LerpRightPWeight(0f, 1f, 0.01f));
        
    }

    /// <summary>
    /// Reaches for the burner's IkPos with both position and rotation weight. It turns the knob
    /// through the Burner animation once brunerGrabed is set, then lowers the hand.
    /// </summary>
    IEnumerator TurnOnHearthLeft(RaycastHit hit)
    {
          leftStickTarget = hit.collider.GetComponent<HearthBurner>().IkPos;
          hit.collider.GetComponent<HearthBurner>().goingToTurn = true;
          
          if (leftHandPLerp != null)
              StopCoroutine(leftHandPLerp);
              leftHandPLerp = StartCoroutine(LerpLeftPWeight(1, 1f, 0.01f));

              // LerpLeftRWeight stops the previous rotation lerp itself on entry, so no stop is
              // needed here.
              leftHandRLerp = StartCoroutine(LerpLeftRWeight(1f,1f,0.1f));


            // The 2-second middleDilay keeps the body leaned while the knob is turned.
            StartCoroutine(LeanForward(true,leftStickTarget,2));
          yield return new WaitUntil(() => brunerGrabed);
        
          animator.SetBool("Burner",true);
          yield return new WaitForSeconds(1);
          animator.SetBool("Burner", false);
          // The flag is reset so the next burner turn waits for a fresh grab.
          brunerGrabed = false;

          if (leftHandPLerp != null)
              StopCoroutine(leftHandPLerp);
          Coroutine lowering = leftHandPLerp = StartCoroutine(LerpLeftPWeight(0f, 1f, 0.01f));

          leftHandRLerp = StartCoroutine(LerpLeftRWeight(0f,1f,0.1f));
          // A pick that takes this hand stops the lowering; the knob is let go then as well.
          yield return new WaitUntil(() => leftHandPLerp != lowering || leftHandPWeight <= 0.01f);
          // Cleared only after the weight is near zero, because dropping the stick target at a
          // high weight would make OnAnimatorIK switch to the pick targets.
          leftStickTarget = null;
        
    }

    /// <summary>
    /// Right-hand mirror of TurnOnHearthLeft.
    /// </summary>
    IEnumerator TurnOnHearthRight(RaycastHit hit)
    {
          rightStickTarget = hit.collider.GetComponent<HearthBurner>().IkPos;
          hit.collider.GetComponent<HearthBurner>().goingToTurn = true;
          
          if (rightHandPLerp != null)
              StopCoroutine(rightHandPLerp);
          rightHandPLerp = StartCoroutine(LerpRightPWeight(1, 1f, 0.01f));

          rightHandRLerp = StartCoroutine(LerpRightRWeight(1f,1f,0.1f));


          StartCoroutine(LeanForward(false,rightStickTarget,2));
          yield return new WaitUntil(() => brunerGrabed);
        
          animator.SetBool("Burner",true);
          yield return new WaitForSeconds(1);
          animator.SetBool("Burner", false);
          brunerGrabed = false;

          if (rightHandPLerp != null)
              StopCoroutine(rightHandPLerp);
          Coroutine lowering = rightHandPLerp = StartCoroutine(LerpRightPWeight(0f, 1f, 0.01f));

          rightHandRLerp = StartCoroutine(LerpRightRWeight(0f,1f,0.1f));
          // Resumes when a later pick replaces rightHandPLerp or when the weight falls to the 0.01
          // threshold. In either case the burner target is released.
          yield return new WaitUntil(() => rightHandPLerp != lowering || rightHandPWeight <= 0.01f);
          rightStickTarget = null;
        
    }


    void OnAnimatorIK(int layer)
    {
        // The pick targets get position IK only; their rotation weight is never set here.
        if (leftStickTarget == null && rightStickTarget == null)
        {
            if (rightTarget != null)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.RightHand, rPos);
            }
            if (leftTarget != null)
            {
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, lPos);
            }
        }

        // Stick targets are read live from the transform, so the hand follows the knob as it
        // moves.
        if (leftStickTarget != null)
        {
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandRWeight);
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.LeftHand, leftStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.LeftHand, leftStickTarget.rotation);
        }
        if (rightStickTarget != null)
        {
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandRWeight);
            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPWeight);
            animator.SetIKPosition(AvatarIKGoal.RightHand, rightStickTarget.position);
            animator.SetIKRotation(AvatarIKGoal.RightHand, rightStickTarget.rotation);
        }
    }

    /// <summary>
    /// The weight approaches target exponentially: each frame it moves by the fraction
    /// speed*deltaTime, clamped to 1 by Mathf.Lerp. It stops once within sharpThreshold, so it
    /// never lands exactly on target.
    /// </summary>
    public IEnumerator LerpRightPWeight(float target, float speed, float sharpThreshold)
    {
        // Stops the lerp running on this weight, kept in rightHandPLerp; every caller keeps the new
        // one there, so two lerps never pull one weight.
        if (rightHandPLerp != null)
            StopCoroutine(rightHandPLerp);
        float curValue = rightHandPWeight;
        while (Mathf.Abs(rightHandPWeight - target) > sharpThreshold)
        {
            rightHandPWeight = Mathf.Lerp(rightHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            // curValue is captured only once. The loop exits early if, after a frame, the weight
            // still equals its starting value, for example when deltaTime is zero.
            if (curValue == rightHandPWeight)
                yield break;
        }
    }

    public IEnumerator LerpRightRWeight(float target, float speed, float sharpThreshold)
    {
        if (rightHandRLerp != null)
            StopCoroutine(rightHandRLerp);
        float curValue = rightHandRWeight;
        while (Mathf.Abs(rightHandRWeight - target) > sharpThreshold)
        {
            rightHandRWeight = Mathf.Lerp(rightHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if (curValue == rightHandRWeight)
                yield break;
        }
    }

    public IEnumerator LerpLeftRWeight(float target, float speed, float sharpThreshold)
    {
        if (leftHandRLerp != null)
            StopCoroutine(leftHandRLerp);
        float curValue = leftHandRWeight;
        while (Mathf.Abs(leftHandRWeight - target) > sharpThreshold)
        {
            leftHandRWeight = Mathf.Lerp(leftHandRWeight, target, speed * Time.deltaTime);
            yield return null;
            if (curValue == leftHandRWeight)
                yield break;
        }
    }

    public IEnumerator LerpLeftPWeight(float target, float speed, float sharpThreshold)
    {
        if (leftHandPLerp != null)
            StopCoroutine(leftHandPLerp);
        float curValue = leftHandPWeight;
        while (Mathf.Abs(leftHandPWeight - target) > sharpThreshold)
        {

            leftHandPWeight = Mathf.Lerp(leftHandPWeight, target, speed * Time.deltaTime);
            yield return null;
            if (curValue == leftHandPWeight)
                yield break;
        }
    }


    /// <summary>
    /// Moves the whole character toward a point 0.7 below the target, waits middleDilay seconds,
    /// returns to the saved local position, then snaps exactly onto it. Example: a target at
    /// parent-local (1, 1.2, 2) gives a lean point of (1, 0.5, 2).
    /// </summary>
    public IEnumerator LeanForward(bool leftHand, Transform targetPosition, float middleDilay = 0)
    {
        Vector3 curPos = transform.localPosition;
        if (leftHand)
        {
            // No lean happens when the target is within leftHandBentRange of the camera or the
            // hand already holds something.
            if (Vector3.Distance(Camera.main.transform.position, targetPosition.position) < leftHandBentRange || leftHandOccupied)
                yield break;

            // The target is converted to the parent's space because the lean moves
            // transform.localPosition.
            Vector3 leanPoint = transform.parent.InverseTransformPoint(targetPosition.position);
            leanPoint = new Vector3(leanPoint.x, leanPoint.y - 0.7f, leanPoint.z);
            yield return StartCoroutine(LeftLerpPosition(leanPoint,2,0.25f));
            yield return new WaitForSeconds(middleDilay);
            yield return StartCoroutine(LeftLerpPosition(curPos, 3, 0.1f));
        }
        else
        {
            if (Vector3.Distance(Camera.main.transform.position, targetPosition.position) < rightHandBentRange || rightHandOccupied)
                yield break;

            Vector3 leanPoint = transform.parent.InverseTransformPoint(targetPosition.position);
            leanPoint = new Vector3(leanPoint.x, leanPoint.y - 0.7f, leanPoint.z);
            yield return StartCoroutine(RightLerpPosition(leanPoint ,2,0.25f));
            yield return new WaitForSeconds(middleDilay);
            yield return StartCoroutine(RightLerpPosition(curPos, 3, 0.1f));
        }
        // The return move stops within 0.1, so this puts the body exactly back in place.
        transform.localPosition = curPos;
    }


    public IEnumerator RightLerpPosition(Vector3 targetPosition, float multiplier, float thresh)
    {
        while (!GeneralMethods.ComparePosition(transform.localPosition, targetPosition, thresh))
        {
            // The step scales with the hand's IK weight so the lean follows the reach. Example:
            // multiplier 2, weight 0.5 and deltaTime 0.02 give 0.02 units per frame. The 0.1 floor
            // keeps the body moving while the weight is zero, which would otherwise leave the loop
            // stuck.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, multiplier * Time.deltaTime * (rightHandPWeight > 0.1f ? rightHandPWeight : 0.1f));
            yield return null;
        }
    }

    public IEnumerator LeftLerpPosition(Vector3 targetPosition, float multiplier, float thresh)
    {
        while (!GeneralMethods.ComparePosition(transform.localPosition, targetPosition, thresh))
        {
            // Same weight-scaled step as RightLerpPosition, driven by leftHandPWeight.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, multiplier * Time.deltaTime * (leftHandPWeight > 0.1f ? leftHandPWeight : 0.1f));
            yield return null;
        }
    }

}
