/*
 * At start, registers parent with the level indicator manager. The value of ind picks the zero,
 * one or two replacing indicator; any other value registers nothing.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Testing : MonoBehaviour
{
    public Vector3 pos;
    public bool position = false;
    public bool localPosition = false;
    public Transform parent;
    public Transform child;

    public int ind;
    public FirstPersonController fps;
    public Quaternion rot;
    // Start is called before the first frame update
    void Start()
    {
        switch(ind) {
            case 0:
                LevelIndicatorManager.lvlIndMgr.AddZeroReplacingIndicator(parent);
                break;
            case 1:
                LevelIndicatorManager.lvlIndMgr.AddOneReplacingIndicator(parent);
                break;
            case 2:
                LevelIndicatorManager.lvlIndMgr.AddTwoReplacingIndicator(parent);
                break;
        }
    }
}
