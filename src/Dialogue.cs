/*
 * Shows a line of dialogue by typing it into dlgTxt one character every 0.05 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    public static Dialogue DLG;
    public string curDlg;
    public Text dlgTxt;
    AudioSource source;

    public void Awake()
    {
        if (DLG == null)
        {
            DLG = this;
        }
    }

    public void UpdateDlg()
    {
        StartCoroutine(WriteDlg(curDlg));
    }
    public void UpdateDlg(string newDlg)
    {
        curDlg = newDlg;
        // Stopping earlier typing first keeps two lines from appending into the same text; the
        // parameterless UpdateDlg does not stop it.
        StopAllCoroutines();
        StartCoroutine(WriteDlg(curDlg));
    }

    IEnumerator WriteDlg(string dlg)
    {
        dlgTxt.text = string.Empty;
        for (int i = 0; i < dlg.Length; i++)
        {
            dlgTxt.text += dlg[i];
            yield return new WaitForSeconds(0.05f);
        }
    }
}
