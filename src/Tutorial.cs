/*
 * Shows a paused intro. Start freezes time, moves both crosshairs to the top of their parent's
 * order, fills the two circles and then reveals the arrows and text. Tap resumes time, undoes
 * these changes and swaps to the control screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public Image leftCircle, rightCircle;
    public GameObject lArrow, rArrow, Text;
    public Transform lCrossHair, rCrossHair;
    public GameObject controlScreen;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        Time.timeScale = 0f;

        lCrossHair.SetAsLastSibling();
        rCrossHair.SetAsLastSibling();

        leftCircle.gameObject.SetActive(true);
        rightCircle.gameObject.SetActive(true);

        StartCoroutine(fillIMage(rightCircle, 0.1f));
        yield return StartCoroutine(fillIMage(leftCircle, 0.1f));

        lArrow.SetActive(true);
        rArrow.SetActive(true);
        Text.SetActive(true);
        
        yield return null;
    }

    /// <summary>
    /// Adds speed every frame without using deltaTime, so it still runs at timeScale 0; at 0.1 a
    /// circle fills in about ten frames.
    /// </summary>
    private IEnumerator fillIMage(Image img, float speed) {
        while(img.fillAmount < 1f) {
            img.fillAmount += speed;
            yield return null;
        }
    }

    public void Tap() {
        Time.timeScale = 1f;

        lCrossHair.SetSiblingIndex(1);
        rCrossHair.SetSiblingIndex(1);

        leftCircle.gameObject.SetActive(false);
        rightCircle.gameObject.SetActive(false);

        gameObject.SetActive(false);
        controlScreen.SetActive(true);
    }
}
