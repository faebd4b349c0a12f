/*
 * Turns a burner knob when the chef's picking hand touches it while goingToTurn is armed, toggling
 * State and rotating the knob in a coroutine. When the rotation arrives, the fire is shown or
 * hidden to match State and both flags clear, so another turn can start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HearthBurner : MonoBehaviour
{
    public bool State = false;
    public bool goingToTurn = false;
    public Transform IkPos;
    public GameObject Fire;

    [Header("Internal")]
    public bool Processing = false;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        // Processing blocks repeat triggers until BurnerTurn finishes.
        if(collider.CompareTag("PickingHand") && Processing == false && goingToTurn==true)
        {
            Processing = true;
            ChefController con = collider.GetComponentInParent<ChefController>();
            con.brunerGrabed = true;
          

            if (State == true)
            {
                State = false;
                StartCoroutine(BurnerTurn(new Vector3(0, -180, 0), 90));
            }
            else
            {
                State = true;
                StartCoroutine(BurnerTurn(new Vector3(90, -180, 0), 90));
            }

        }

    }

    IEnumerator BurnerTurn(Vector3 targetRotation, float speed)
    {
        var targetR = Quaternion.Euler(targetRotation);
        // At 90 degrees a second, a 90 degree turn takes about one second; it stops once within
        // 0.1 degrees.
        while (!GeneralMethods.CompareRotation(transform.localRotation,targetR,0.1f))
        {
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, targetR, speed*Time.deltaTime);
            yield return null;

        }
        Fire.SetActive(State);
        goingToTurn = false;
        Processing = false;


    }
}
