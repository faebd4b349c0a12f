/*
 * Pushes a rigidbody up or down from the vertical input axis while holding its x speed fixed, and
 * each physics step appends its position to a trail drawn by the line renderer, starting from a
 * fixed point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AmazingWire : MonoBehaviour {
    public Rigidbody rb;
    [Range (0, 100)]
    public float xForce;
    [Range (0, 100)]
    public float yForce;
    public LineRenderer line;

    public List<Vector3> linePoints;

    // Use this for initialization
    void Start () {
        linePoints.Add (new Vector3 (-10f, 0f, 0f));
        linePoints.Add (transform.position);
    }
    
    void FixedUpdate () {

        Debug.Log (CrossPlatformInputManager.GetAxis ("Vertical"));
        // At input 0 the net force is -yForce (downward), at +1 it is +2*yForce, and at -1 it is
        // -4*yForce.
        rb.AddForce (new Vector3 (
            0, 
            -yForce + yForce * 3 * CrossPlatformInputManager.GetAxis ("Vertical"), 
            0), ForceMode.Force);
        // Overwrites x velocity every step, so horizontal speed stays at xForce whatever forces
        // act.
        rb.velocity = new Vector3 (xForce, rb.velocity.y, rb.velocity.z);
        

        linePoints.Add (transform.position);

        // One point is added per step and one removed here, so the trail stays at most 1000
        // points.
        if (linePoints.Count > 1000) {
            linePoints.RemoveAt (0);
        }
        line.positionCount = 0;
        line.positionCount = linePoints.Count;
        line.SetPositions(linePoints.ToArray());
    }
}
