/*
 * Adds an editor context-menu action that moves each recipe entry's hint and ingredient one slot
 * later; the first slot keeps its values and the last slot's are lost.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Xml.Serialization;
using UnityEngine.Events;

public class EditorTime : MonoBehaviour
{
	public Dish dish;

	[ContextMenu("Add")]
    void Add ()
    {
        // Runs backwards so that no slot is overwritten before it has been copied.
        for(int i = dish.Recipee.Length - 1; i >= 1; i--)
        {
            dish.Recipee[i].Hint = dish.Recipee[i - 1].Hint;
            dish.Recipee[i].RecipeIng = dish.Recipee[i - 1].RecipeIng;
        }
    }
}
