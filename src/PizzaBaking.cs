/*
 * An empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class PizzaBaking : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
    }
}
