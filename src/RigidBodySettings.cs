using UnityEngine;

/// <summary>
/// Asset holding a single rigidbody reference.
/// </summary>
public class RigidBodySettings : ScriptableObject {
    public Rigidbody RGB;   // Rigid body component also let's us call the components such as gameobject, transform, etc.
}
