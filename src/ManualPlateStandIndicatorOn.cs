using UnityEngine;

/// <summary>
/// Marks two targets on start through the level's indicator manager.
/// </summary>
public class ManualPlateStandIndicatorOn : MonoBehaviour {
    public LevelIndicatorManager levelIndMgr;
    public Transform target1Ind;
    public Transform target2Ind;
	// Use this for initialization
	void Start () {
        // Two calls in a row; the order decides which target is added first.
        levelIndMgr.AddTwoReplacingIndicator(target1Ind);
        levelIndMgr.AddTwoReplacingIndicator(target2Ind);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
