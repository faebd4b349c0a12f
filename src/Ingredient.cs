/*
 * Names an ingredient and exposes enable and disable methods for event wiring.
 */
using UnityEngine;

public class Ingredient : MonoBehaviour
{
    public string name;

    public void EnableMe()
    {
        enabled = true;
    }

    public void DisableMe()
    {
        enabled = false;
    }

    void Start()
    {

    }
}
