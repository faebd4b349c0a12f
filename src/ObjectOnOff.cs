/*
 * Lets callers show or hide this GameObject through one bool-taking method.
 */
using UnityEngine;

public class ObjectOnOff : MonoBehaviour
{
    public void TurnOnOff(bool state)
    {
        this.gameObject.SetActive(state);
    }
}
