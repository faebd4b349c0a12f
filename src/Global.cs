/*
 * Holds game-wide state in static fields, so values outlive the instance, and loads the
 * completed-level count from PlayerPrefs on Awake. Static helpers toggle the stored volume flag
 * and mute or unmute every AudioSource found at call time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Global : MonoBehaviour
{
    public static int GP_MM, compLevels;
    public static int Level;
    public static int GPE;
    public static int UIClicked;
    public static int QIndex, RIndex;
    public static bool info;

    private void Awake()
    {

        if (PlayerPrefs.HasKey("CompletedLevels"))
        {
            compLevels = PlayerPrefs.GetInt("CompletedLevels");
        }
        else
        {
            // A first run stores 0 so later reads find the key.
            compLevels = 0;
            PlayerPrefs.SetInt("CompletedLevels", compLevels);
        }

        GPE = 0;

        if (Level == 0)
        {
            Level = 1;
        }

    }
    void Start()
    {
        if (Level == 0)
        {
            Level = 1;
        }
    }

    public static void VolumeONOFF()
    {
        // A missing key reads as 0, so the first toggle stores 1.
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            PlayerPrefs.SetInt("Volume", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Volume", 0);
        }
    }

    public static void SoundOn()
    {
        AudioSource[] source = FindObjectsOfType<AudioSource>();
        foreach (AudioSource s in source)
        {
            s.mute = false;
        }
    }

    public static void SoundOff()
    {
        AudioSource[] source = FindObjectsOfType<AudioSource>();
        foreach (AudioSource s in source)
        {
            s.mute = true;
        }
    }

    public void UIClick()
    {
        UIClicked += 1;
    }

    public void UIRelease()
    {
        UIClicked -= 1;
        // Clamped so an unmatched release cannot leave the counter negative.
        if (UIClicked < 0)
        {
            UIClicked = 0;
        }
    }

}
