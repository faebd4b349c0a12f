/*
 * Bakes the BakeObjects resting in this oven's trigger. Items whose ovenInd matches ind are
 * collected on entry; StartBaking finds the shortest baking time, and DoingBake runs until that
 * time passes or the oven is opened. The elapsed or full time is then taken off every item's
 * remaining time, and items left under one second are completed. The trigger also records
 * everything inside it, so SetParent can carry those objects along with the grill and RevertParent
 * can restore their saved parents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Oven : MonoBehaviour
{

    public int ind;  ////FOR 2 OVENS OF SAME SCENE

    #region Oven Baking
    public bool Baking;
    public bool EndBaking;
    public bool OvenOpened;
	public List<BakeObject> BakingObject;
    public AudioSource OvenAudioSource;
    public AudioClip timeOutSound;
    public BakeObject lowestBakingObject;
    public float lowestTime;
    public Collider ovenTrigger;
    public GameObject particles;
    /// <summary>
    /// Original parent of each object that SetParent moved; emptied by RevertParent.
    /// </summary>
    Dictionary<Transform, Transform> OrgParents;
    /// <summary>
    /// Every collider transform inside the trigger, not only BakeObjects.
    /// </summary>
    List<Transform> ObjectsToMoveWithGrill;
    /// <summary>
    /// Kept so an early opening can stop the timer.
    /// </summary>
    Coroutine endBakingCheck;
    #endregion

    #region Unity Functions
    void Start()
    {
        OrgParents = new Dictionary<Transform, Transform>();
        ObjectsToMoveWithGrill = new List<Transform>();
    }

    void OnTriggerEnter(Collider collider)
    {
        ObjectsToMoveWithGrill.Add(collider.transform);
        // Only BakeObjects meant for this oven index are baked, and the Contains check keeps a
        // single entry per object.
        if (collider.GetComponent<BakeObject>()  && collider.GetComponent<BakeObject>().ovenInd == ind && !BakingObject.Contains(collider.GetComponent<BakeObject>()) )
        {
			BakingObject.Add(collider.GetComponent<BakeObject>());
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // Removal ignores ovenInd; removing an item that was never added does nothing.
        if (collider.GetComponent<BakeObject>())
        {
			BakingObject.Remove(collider.GetComponent<BakeObject>());
        }
        ObjectsToMoveWithGrill.Remove(collider.transform);
    }
    #endregion
    public void StartBaking()
    {
		if (BakingObject.Count == 0) {
			return;
		}
        // lowestBakingObject changes only when a strictly smaller time is found. With times 5, 3,
        // 8 it becomes item 1 and lowestTime is 3. With times 2, 6, lowestTime is 2 but
        // lowestBakingObject keeps its previous value.
        lowestTime = BakingObject[0].bakingTime;
        for (int i = 0; i < BakingObject.Count; i++)
        {
			if (BakingObject[i].bakingTime < lowestTime)
            {
				lowestTime = BakingObject[i].bakingTime;
                lowestBakingObject = BakingObject[i];
            }
        }
        StartCoroutine(DoingBake());
    }

    IEnumerator DoingBake()
    {
        OvenAudioSource.Play();
        Baking = true;
        EndBaking = false;
        OvenAudioSource.Play();
        // The start time lets an early opening work out how long the bake actually ran.
        float bakeStart = Time.time;
        endBakingCheck = StartCoroutine(EndBakingCheck());
        // Resumes on the first frame in which the oven has been opened or the timer has set
        // EndBaking.
        yield return new WaitUntil(() => OvenOpened || EndBaking);
        OvenAudioSource.Stop();
        // On a full run the timeout sound plays and lowestTime stays the full shortest time.
        if (!OvenOpened)
        {
            OvenAudioSource.PlayOneShot(timeOutSound);
        }
        else
        {
            // Opened early: the timer must not end a later bake, and only the time baked so far
            // comes off each item.
            StopCoroutine(endBakingCheck);
            lowestTime = Time.time - bakeStart;
        }
        
        BakeEffectOnAllObjects();
		// Particles turn on only if something was in the oven; this method never turns them off.
		if (BakingObject.Count > 0) {
			BakedEffect (true);
		}
        
    }

    //THIS IS LIMITIED TO LOWEST TIME BECAUSE OF COROUTINE
    IEnumerator EndBakingCheck()
    {
        // lowestTime is read when this coroutine starts inside StartCoroutine, so the value set by
        // StartBaking fixes the duration.
        yield return new WaitForSeconds(lowestTime);
        EndBaking = true;
    }


    public void BakedEffect( bool play)
    {
        particles.SetActive(play);
    }

    public void BakeEffectOnAllObjects()
    {
        for (int i = 0; i < BakingObject.Count; i++)
        {
            // Example: with lowestTime 3 and items at 3 and 5, they drop to 0 and 2. The first
            // completes; the second keeps 2 for a later bake.
            BakingObject[i].bakingTime = BakingObject[i].bakingTime - lowestTime;
            // The Baked check keeps BakingCompleted from firing again for items already done.
            // Remaining times can go below zero.
            if (BakingObject[i].bakingTime < 1f && !BakingObject[i].Baked)
            {
                BakingObject[i].BakingCompleted();
            }
        }
    }

    public void OvenOpenCloseStatus(bool status)
    {
        OvenOpened = status;
    }

    public void OvenTriggerOnOff(bool state)
    {
        ovenTrigger.enabled = state;
    }

    #region soloves moving with grill
    /// <summary>
    /// Parents everything in the trigger to the oven so it moves with the grill, saving each one's
    /// old parent.
    /// </summary>
    public void SetParent()
    {
        for (int i = 0; i < ObjectsToMoveWithGrill.Count; i++)
        {
            // TryAdd keeps the first saved parent, so a second SetParent call does not record the
            // oven itself as the original.
            OrgParents.TryAdd(ObjectsToMoveWithGrill[i], ObjectsToMoveWithGrill[i].transform.parent);
            ObjectsToMoveWithGrill[i].transform.parent = this.transform;
        }
    }
    public void RevertParentCall()
    {
        // Restores the parents after a two-second delay.
        Invoke("RevertParent",2f);
    }
    public void RevertParent()
    {
        for (int i = 0; i < ObjectsToMoveWithGrill.Count; i++)
        {
            // Only objects that SetParent moved have a saved parent; ones that entered since stay.
            if (OrgParents.TryGetValue(ObjectsToMoveWithGrill[i], out Transform parent))
                ObjectsToMoveWithGrill[i].transform.parent = parent;
        }
        // Clearing lets the next SetParent record fresh parents.
        OrgParents.Clear();
    }
    #endregion
}
