/*
 * On start, builds two empty objects beneath this one: DummyParent as its first child, and
 * NextParent as DummyParent's first child, both at this object's world position and rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Xml.Serialization;
using UnityEngine.Events;

public class DummyParent : MonoBehaviour
{
    public GameObject dummyParent, nextParent;

	// Use this for initialization
	void Start () 
    {
        dummyParent = new GameObject("DummyParent");
        dummyParent.transform.localScale = Vector3.one;
        dummyParent.transform.position = transform.position;
        dummyParent.transform.rotation = transform.rotation;
        dummyParent.transform.parent = transform;
        dummyParent.transform.SetAsFirstSibling();

        nextParent = new GameObject("NextParent");
        nextParent.transform.localScale = Vector3.one;
        // NextParent has no parent yet, so these local values act as world values, and assigning
        // the parent next keeps that world pose.
        nextParent.transform.localPosition = dummyParent.transform.position;
        nextParent.transform.localRotation = dummyParent.transform.rotation;
        nextParent.transform.parent = dummyParent.transform;
        nextParent.transform.SetAsFirstSibling();
	}
}
