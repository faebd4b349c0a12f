/*
 * When a Pickable enters this trigger while Manager.manager.GPED is false, shows a warning and
 * calls LevelFailed(2).
 */
using UnityEngine;

public class LevelFailTrigger : MonoBehaviour
{
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<Pickable>() && !Manager.manager.GPED)
        {
            WarningText.warning.ShowWarning("Oops! Don't Drop Anything.", 2);
            Manager.manager.LevelFailed(2);
        }
    }
}
