/*
 * A message label that follows a world object: the first instance becomes msgController and hides
 * itself in Start. While active, it projects its target onto the canvas each physics step;
 * OffAfter hides it after a delay when run as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class HumanMsgController : MonoBehaviour
{

    public static HumanMsgController msgController;
    public Transform CurrentTarget;
    public Vector2 Offset;
    public Text Msg;
    public Canvas myCanvas;
    private RectTransform myRect;

    void Awake()
    {
        if(msgController==null)
        {
            msgController = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        myRect = GetComponent<RectTransform>();
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if(CurrentTarget)
        {
            Vector2 viewPos;
            // World point goes to screen through Camera.main, then to canvas-local coordinates,
            // where Offset is added before converting back to world space.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Camera.main.WorldToScreenPoint(CurrentTarget.position),myCanvas.worldCamera,out viewPos);
            transform.position = myCanvas.transform.TransformPoint(viewPos + Offset);

        }
    }

    public void SetText(string msg)
    {
        Msg.text = msg;
    }

    public void setTarget(Transform target, Vector3 offset)
    {
        CurrentTarget = target;
        // The z of the given offset is dropped.
        Offset = offset;
    }

    public IEnumerator OffAfter(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
