/*
 * Switches a single child of this object on or off by index, ignoring any index at or above the
 * child count.
 */
using UnityEngine;

public class TurnOnObjectIndexwise : MonoBehaviour
{

    public void On(int index) {
        if(transform.childCount > index) {
            transform.GetChild(index).gameObject.SetActive(true);
        }
    }

    public void Off(int index) {
        if(transform.childCount > index) {
            transform.GetChild(index).gameObject.SetActive(false);
        }
    }
}
