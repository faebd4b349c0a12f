/*
 * Shows one toast message at a time through a static instance, set by the first WarningText to
 * start. Calls made while a toast is showing wait until Toasted is cleared. Each one then sets the
 * text, slides the tween in, and slides it back out after duration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WarningText : MonoBehaviour
{
    public static WarningText warning;
    public Text text;
    public TweenPosition tween;
    public bool Toasted = false;
    // Start is called before the first frame update
    void Start()
    {
        if(warning == null) {
            warning = this;
        }
    }

    public void ShowWarning(string warningText, float duration) {
        StartCoroutine(DisplayToaster(warningText, duration));
    }

    IEnumerator DisplayToaster(string warningText, float duration) {
        yield return new WaitUntil(()=>Toasted != true);
        text.text = warningText;
        Toasted = true;
        tween.PlayForward();
        yield return new WaitForSeconds(duration);
        tween.PlayReverse();
        Toasted = false;
    }
}
