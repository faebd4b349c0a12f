using UnityEngine;

/// <summary>
/// Reacts to Moveable-tagged triggers but does nothing with them.
/// </summary>
public class TriggerRigidBody : MonoBehaviour
{
    private Rigidbody r;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("Moveable"))
        {
        }
    }


}
