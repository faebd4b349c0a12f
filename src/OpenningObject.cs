/*
 * Opens and closes an object by playing its rotation and position tweens forward or in reverse,
 * then firing OnOpen or OnClose. Either tween may be left unset and is then skipped.
 * TweenResetToBegining snaps both tweens back without firing any event. OpenningObjectInfo also
 * carries IK targets, a closing tag object and an opened flag, which these methods never read.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class OpenningObjectInfo
{
    public bool FridgeOpened; ////FOR FRIDGE OPEN CLOSE
    public Transform IKPos;
    public Transform ClosingIkPos;
    public TweenRotation FridgeDoorTween;
    public TweenPosition PositionTween;
    public GameObject ClosingTagObject;
}

public class OpenningObject : MonoBehaviour {

    public OpenningObjectInfo Info;
    public UnityEvent OnOpen;
    public UnityEvent OnClose;

    public void TweenPlayForward()
    {
        if(Info.FridgeDoorTween!=null)
            Info.FridgeDoorTween.PlayForward();
        if(Info.PositionTween!=null)
          Info.PositionTween.PlayForward();
        if (OnOpen != null)
        {
            OnOpen.Invoke();
        }
    }
    public void TweenPlayReverse()
    {
        if (Info.FridgeDoorTween != null)
            Info.FridgeDoorTween.PlayReverse();
        if (Info.PositionTween != null)
            Info.PositionTween.PlayReverse();
        if (OnClose != null)
        {
            OnClose.Invoke();
        }
    }

    public void TweenResetToBegining()
    {
        if (Info.FridgeDoorTween != null)
            Info.FridgeDoorTween.ResetToBeginning();
        if (Info.PositionTween != null)
            Info.PositionTween.ResetToBeginning();
    }
}
