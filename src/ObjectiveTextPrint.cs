/*
 * Types the current level's objective into the attached Text one character per frame, and writes
 * the whole line at once on disable. OnEnable types only when the Text holds the marker "O",
 * clearing it first. GetString maps a 1-based level to the dialogue array, so level 1 reads entry
 * 0. Because OnDisable replaces the marker with the full objective, later enables find other text
 * and skip the typing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ObjectiveTextPrint : MonoBehaviour
{
    Text objectiveText;
    string[] ObjectiveDialogues = new string[] { "Provide Fuel Services In City.", "A Flight Needs Refill. Provide Refueling Service.\nHint: Flight Location is Shown In Map.", 
                                                 "A Navy Ship in Sea Needs Two Fuel Barrels. Fuel Barrel are Lying in Navy Headquarter. Provide Your Services.\nHint: Barrels Location is Shown In Map.", "City Goes Under Petrolium Strike. You Are to Porvide Refueling Services To People.", 
                                                 "An Air Force Fighter Jet Needs Refuel. Provide Your Service So That He Can Return to His Mission As Quickly As Possible.", "Each Navy Ship In Sea Around City Needs A Fuel Barrel Collection. Provide Your Service.\nHint: Barrels Location is Shown In Map.", 
                                                 "Provide Refueling Services In City.", "Two Planes Need Refueling. Refuel Both Planes One By One.\nHint: Use Map To Track There Locations.", 
                                                 "Pick Barrels From Navy HeadQuarter And  Provide One Collection Of Fuel Barrels On Each Ship In Sea Around Sea. \nHint: Barrels Location is Shown In Map.", "Provide Refueling Services In City.", "Level 11 Objective.", "Plane engines have stopped workin", "Level Objectives\n1: Take Off.\n2: Pass Through The Rings.\n 3: Landing.", "Level Objectives\n1: Take Off.\n2: Stunt.\n3: Landing.",
                                                 "Level Objectives\n1: Take Off.\n2: Hijack.\n3: Landing.", "Level Objectives\n1: Take Off.\n2: Engine Failure.\n3: Eject." , "Level Objectives\n1: Control Plane.\n2: Weather Situation.\n3: Safe Landing."};

    void Start()
    {
       
    }
    void OnEnable()
    {
        // Fetched on every enable; objectiveText stays unset until the first OnEnable, and
        // GetString relies on it.
        objectiveText = GetComponent<Text>();
        if (objectiveText.text.Equals("O"))
        {
            objectiveText.text = string.Empty;
            GetString(Global.Level);
        }
    }
    public void GetString(int strIndex)
    {
        // strIndex is 1-based: 0, or any value above the array's 17 entries, throws
        // IndexOutOfRangeException.
        StartCoroutine(PrintText(ObjectiveDialogues[strIndex - 1], objectiveText));
    }
    IEnumerator PrintText(string str, Text objectiveText)
    {
        for (int i = 0; i < str.Length; i++)
        {
            // Appends to whatever the Text already holds, which is why OnEnable clears it before
            // typing starts.
            objectiveText.text = objectiveText.text + str[i];
            // WaitForSeconds(0) still suspends until the next frame, so a 30-character objective
            // takes about 30 frames to appear.
            yield return new WaitForSeconds(0);
        }

    }

    void OnDisable()
    {
        // Writes the complete objective, so a half-typed line ends up whole. It also removes the
        // "O" marker, so later enables do not retype.
        objectiveText.text = ObjectiveDialogues[Global.Level - 1];
    }
}
