/*
 * One second after start, gathers the CustomerOnOff components on this object and has one of them
 * order food.
 */
using UnityEngine;
using System.Collections;

public class OrderPlacing : MonoBehaviour {

    public CustomerOnOff[] customers;
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        customers = GetComponents<CustomerOnOff>();
        // Integer Random.Range excludes its maximum, so num is 1 or 2. Entry 0 never orders, and
        // at least three components are needed.
        int num = Random.Range(1, 3);
        customers[num].OrderFood();
    }

}
