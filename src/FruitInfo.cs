/*
 * Cuts a fruit into slices one call at a time, then turns the gathered slices into one pickable
 * ingredient bunch. GenerateSlice spawns a slice under the ChoppedPieces parent, shrinks the fruit
 * along z and counts down NumOfSlices. At zero it schedules MakingChoppedBunchPickable, which
 * gives the parent colliders, a Pickable and a disabled Ingredient. Pick and drop events then
 * toggle that Ingredient and, 0.2 seconds later, either shrink the bunch and show a hand copy, or
 * restore its scale and hide both copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FruitInfo : MonoBehaviour
{
    public int NumOfSlices;
    public GameObject Slice;
    public Transform sliceTrans;
    /// <summary>
    /// Depth taken off the fruit's local z scale per slice; SliceCounter divides by it, so it must
    /// be nonzero.
    /// </summary>
    public float sliceZScale;
    public string ingredientName;
    public GameObject ChoppedPieces;
    public Transform myKnifeIkPoint;
    public GameObject ChoppedObjectInPlayerLeftHand;
    public GameObject ChoppedObjectInPlayerRightHand;

    private Pickable pickable;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void GenerateSlice()
    {
        // The slice parent is created on first use and placed at the fruit; one assigned in the
        // Inspector is kept.
        if(ChoppedPieces == null)
        {
            ChoppedPieces = new GameObject();
            ChoppedPieces.name = "Chopped " + gameObject.name;
            ChoppedPieces.transform.position = transform.position;

        }

        if(NumOfSlices>0)
        {
            GameObject sliceClone;
            // The first slice spawns unparented and joins the parent 1.2 seconds later, after the
            // parent moves to where that slice is by then; later slices are parented at once.
            if(ChoppedPieces.transform.childCount == 0)
            {
                sliceClone = Instantiate(Slice, sliceTrans.position, sliceTrans.rotation);
                StartCoroutine(FirstChildParenting(1.2f, sliceClone));

            }
            else
            {
                // instanciate at position and rotation with parent of chopped pieces
                sliceClone = Instantiate(Slice, sliceTrans.position, sliceTrans.rotation, ChoppedPieces.transform);

            }
            // making rigidbody dependent
            Destroy(sliceClone.GetComponent<Rigidbody>(), 1f);

            // Each cut removes sliceZScale from z, e.g. 1.0 with 0.2 slices becomes 0.8.
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z - sliceZScale);
            NumOfSlices -= 1;
        }

        if(NumOfSlices == 0)
        {
            Invoke("MakingChoppedBunchPickable", 1.5f);
        }

    }

    // making chopped pieces pickable
    public void MakingChoppedBunchPickable()
    {
        var triggerBox = ChoppedPieces.AddComponent<BoxCollider>();
        triggerBox.isTrigger = true;
        triggerBox.size = new Vector3(0.2f, 0.2f, 0.2f);
        var solidBox = ChoppedPieces.AddComponent<BoxCollider>();
        solidBox.size = new Vector3(0.2f, 0.2f, 0.2f);

        ChoppedPieces.tag = "Pickable";
        pickable = ChoppedPieces.AddComponent<Pickable>();
        pickable.holdAnimationIndex = 2;
        pickable.holdChildIndex = 12;
        var ing = ChoppedPieces.AddComponent<Ingredient>();
        ing.enabled = false;
        ing.name = ingredientName;

        // Fresh events replace any on the new Pickable: picking disables the Ingredient and
        // dropping enables it again, each also timing the hand copy.
        pickable.OnPicked = new UnityEvent();
        pickable.OnDropped = new UnityEvent();

        pickable.OnPicked.AddListener(ing.DisableMe);
        pickable.OnPicked.AddListener(InvSpawnChoppedObjectInPlayerHand);
       

        pickable.OnDropped.AddListener(ing.EnableMe);
        pickable.OnDropped.AddListener(InvOffChoppedObjectInPlayerHand);

        Dialogue.DLG.UpdateDlg("Place Chopped " + name + " In Plate");

        if(ChoppingIndicatorTrack.track!=null)
        {
            ChoppingIndicatorTrack.track.curChopped = pickable;
        }

    }


    // FirstChildParent
    IEnumerator FirstChildParenting(float delay, GameObject sliceClone)
    {
        yield return new WaitForSeconds(delay);
        ChoppedPieces.transform.position = sliceClone.transform.position;
        sliceClone.transform.parent = ChoppedPieces.transform;
    }

    public void SliceCounter()
    {
        // Rounds the count from the current depth and keeps one back, e.g. z 1.0 and sliceZScale
        // 0.2 give 5 - 1 = 4 cuts, leaving the fruit itself as the last piece for
        // LastSliceInclusion.
        NumOfSlices = (System.Convert.ToInt32(transform.localScale.z / sliceZScale) - 1);
    }

    public void LastSliceInclusion()
    {
        transform.parent = ChoppedPieces.transform;
        transform.tag = "Untagged";

    }

    public void DecreaseScaleOnPick()
    {
        ChoppedPieces.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }

    public void ResetScaleOnPick()
    {
        ChoppedPieces.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void InvSpawnChoppedObjectInPlayerHand()
    {
        Invoke("SpawnChoppedObjectInPlayerHand", 0.2f);
    }

    public void InvOffChoppedObjectInPlayerHand()
    {
        Invoke("OffChoppedObjectInPlayerHand", 0.2f);
    }

    public void SpawnChoppedObjectInPlayerHand()
    {
        DecreaseScaleOnPick();
     

        if (pickable.LeftGoingToPick)
        {
            ChoppedObjectInPlayerLeftHand.SetActive(true);
        }
        else
        {
            ChoppedObjectInPlayerRightHand.SetActive(true);
        }

    }

    public void OffChoppedObjectInPlayerHand()
    {
        ResetScaleOnPick();
        ChoppedObjectInPlayerLeftHand.SetActive(false);
        ChoppedObjectInPlayerRightHand.SetActive(false);
    }


}
