/*
 * Lets a chef's hand pick up this object. When a collider tagged PickingHand touches it while a
 * going-to-pick flag is set, the object attaches to that hand, moves to the matching right or left
 * in-hand slot, switches layer and tag, and loses its Rigidbody. The position and rotation
 * coroutines run side by side, and each marks the hand occupied when it finishes. DropMe reverses
 * this: it returns the object to the parent recorded in Start and gives it a temporary Rigidbody.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Pickable : MonoBehaviour
{

    public int holdAnimationIndex;
    public int holdChildIndex;
    public bool RightGoingToPick;
    public bool LeftGoingToPick;
    public bool Picked;
    public UnityEvent OnPicked;
    public UnityEvent OnDropped;
    [Header("Internal Use")]
    public Transform orgParent;

    void Start()
    {
        // Recorded once here; DropMe returns the object to this parent, not to whatever it was
        // last attached to.
        orgParent = transform.parent;
    }

    void OnTriggerEnter(Collider collider)
    {
        // !Picked stops a second touch from grabbing an object that is already held.
        if (collider.CompareTag("PickingHand") && !Picked)
        {
            // Touching the hand alone does not pick the object; one of the going-to-pick flags
            // must already be set.
            if (RightGoingToPick ||LeftGoingToPick)
            {
                // The hand must sit under a ChefController; holdChildIndex selects the slot in its
                // InhandObjects or leftInhandObjects array.
                ChefController chef = collider.GetComponentInParent<ChefController>();

                Picked = true;
                if (OnPicked != null)
                {
                    OnPicked.Invoke();
                }
                GeneralMethods.ChangeLayer(gameObject,"Camera2",true);
                // Parenting to the hand first means the coroutines below move the object in the
                // hand's local space.
                this.transform.parent = collider.transform;
                // If both flags are set, the right hand wins.
                if (RightGoingToPick)
                {
                    StartCoroutine(MoveToInHandPosition(chef.InhandObjects[holdChildIndex]));
                    StartCoroutine(MoveToInHandRotation(chef.InhandObjects[holdChildIndex]));
                }
                else
                {
                    StartCoroutine(MoveToInHandPosition(chef.leftInhandObjects[holdChildIndex]));
                    StartCoroutine(MoveToInHandRotation(chef.leftInhandObjects[holdChildIndex]));
                }
                gameObject.tag = "Picked";
                if (GetComponent<Rigidbody>())
                {
                    // Removing the Rigidbody keeps physics from moving the object while it is
                    // parented to the hand.
                    Destroy(GetComponent<Rigidbody>());
                }
                Manager.manager.ShowAnalyticThisLevel(gameObject.name+"_Picked");
            }
        }
    }

    IEnumerator MoveToInHandPosition(Transform InHandTransform)
    {
        float PositionSpeed = 0.5f;
      
        // MoveTowards covers 0.5 units per second, so a slot 0.25 away takes about half a second;
        // the loop ends once ComparePosition accepts it within 0.01.
        while (!(GeneralMethods.ComparePosition(transform.localPosition, InHandTransform.localPosition, 0.01f)))
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, InHandTransform.localPosition, PositionSpeed*Time.deltaTime);
            yield return null;
        }
        // Both coroutines set the same flag, so the hand counts as occupied as soon as either one
        // finishes.
        if (RightGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;
        else if (LeftGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;
    }

    IEnumerator MoveToInHandRotation(Transform InHandTransform)
    {
        float RotSpeed = 4;

        // Slerp by 4 × deltaTime closes roughly that fraction of the remaining angle each frame,
        // easing in until the angle is within 0.01 degrees.
        while (!(GeneralMethods.SharpApproximation(Quaternion.Angle(transform.localRotation, InHandTransform.localRotation), 0, 0.01f)))
        {
            transform.localRotation = Quaternion.Slerp(transform.localRotation, InHandTransform.localRotation, RotSpeed*Time.deltaTime);
            yield return null;
        }

        if (RightGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;
        else if (LeftGoingToPick)
            InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;
    }

    public void DropMe()
    {
        transform.parent = orgParent;
        GeneralMethods.ChangeLayer(gameObject, "Camera1",true);
        // With both flags cleared, a later hand touch does nothing until a flag is set again.
        RightGoingToPick = false;
        LeftGoingToPick = false;
        Picked = false;
        if (OnDropped != null)
        {
            OnDropped.Invoke();
        }
        gameObject.tag = "Pickable";
        // The added Rigidbody is destroyed after 5 seconds, so the dropped item falls and then
        // stops being simulated. Continuous collision detection is set on it while it exists.
        Destroy(gameObject.AddComponent<Rigidbody>(),5);
		gameObject.GetComponent<Rigidbody> ().collisionDetectionMode = CollisionDetectionMode.Continuous;
        Manager.manager.ShowAnalyticThisLevel(gameObject.name + "_Dropped");
    }

    /// <summary>
    /// Same as DropMe(), but the caller chooses how long the Rigidbody lasts, and continuous
    /// collision detection is not set.
    /// </summary>
    public void DropMe(float destroyTime)
    {
        transform.parent = orgParent;
        GeneralMethods.ChangeLayer(gameObject, "Camera1",true);
        RightGoingToPick = false;
        LeftGoingToPick = false;
        Picked = false;
        if (OnDropped != null)
        {
            OnDropped.Invoke();
        }
        gameObject.tag = "Pickable";
        Destroy(gameObject.AddComponent<Rigidbody>(), destroyTime);
        Manager.manager.ShowAnalyticThisLevel(gameObject.name + "_Dropped");
    }
}
