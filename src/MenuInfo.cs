/*
 * Holds a slider value and a UI Image, serializable by Unity when used as a field.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MenuInfo
{
    public float sliderValue;
    public Image check;
}
