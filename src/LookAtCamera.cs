using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Faces the main camera every frame; Camera.main must exist.
        transform.LookAt(Camera.main.transform);
    }
}
