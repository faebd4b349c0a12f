using UnityEngine;


public class IkController : MonoBehaviour
{
    public Transform LeftIkPos, RightIkPos;
    public ChefController myController;
    private Coroutine leftPositionLerp, leftRotationLerp, rightPositionLerp, rightRotationLerp;

    // Start is called before the first frame update
    void Start()
    {
        // Overwrites any inspector value with the ChefController on this object, or null if there
        // is none.
        myController = GetComponent<ChefController>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
