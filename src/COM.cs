using UnityEngine;

public class COM : MonoBehaviour {
    public Transform com;
    // Use this for initialization
    void Start () {
        // Rigidbody centre of mass is local, so com should be a child of this object.
        GetComponent<Rigidbody>().centerOfMass = com.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
