/*
 * Makes a trigger zone where the player can start and end a held action. Entering with the Player
 * tag records the controller's transform, shows the current action button and hides the particles.
 * Leaving hides the button and then either disables this collider, once the task is completed, or
 * shows the particles again. TriggerStartAction and TriggerEndAction only act while the player is
 * inside; they fire their events and swap between the two AlternateBtns, so the array needs at
 * least two entries. Hold and ReleasePlayer need a player recorded by an earlier entry.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlaceNHold : MonoBehaviour
{
    public bool TaskCompleted = false;
    public UnityEvent OnStartAction;
    public UnityEvent OnEndAction;
    public GameObject[] AlternateBtns;
    public GameObject particles;

    [Header("Internal Use")]
    public Transform player;
    public bool plyrIn = false;
    public GameObject curActBtn;

    private void Awake()
    {
        curActBtn = AlternateBtns[0];
    }
    // Start is called before the first frame update
    void Start()
    {
        curActBtn = AlternateBtns[0];
    }

    public void TriggerStartAction() {
        if(plyrIn) {
            OnStartAction.Invoke();
            curActBtn = AlternateBtns[1];
            AlternateBtns[0].SetActive(false);
            AlternateBtns[1].SetActive(true);
        }
    }

    public void TriggerEndAction() {
        if(plyrIn) {
            OnEndAction.Invoke();
            curActBtn = AlternateBtns[0];
            AlternateBtns[1].SetActive(false);
            AlternateBtns[0].SetActive(true);
        }
    }

    void OnTriggerEnter(Collider collider) {
        
        if (collider.CompareTag("Player")) {
            plyrIn = true;
            // The controller's transform is stored, so Hold moves the whole rig rather than just
            // the tagged collider.
            player = collider.GetComponentInParent<FirstPersonController>().transform;
            curActBtn.SetActive(true);
            particles.SetActive(false);
        }
    }

    void OnTriggerExit(Collider collider) {
        if (collider.CompareTag("Player")) {
            plyrIn = false;
            curActBtn.SetActive(false);

            if(TaskCompleted) {
                GetComponent<Collider>().enabled = false;
            }
            else {
                particles.SetActive(true);
            }
        }
    }

    public void Hold()
    {
            player.position = transform.position;
            player.GetComponent<FirstPersonController>().CantMove(true);
    }

    public void ReleasePlayer() {
         player.GetComponent<FirstPersonController>().CantMove(false);
    }


    public void SetTaskCompleted(bool value) {
        TaskCompleted = value;
    }
}
