/*
 * Logs "Ping" on each frame in which any key or mouse button goes down, by invoking a UnityEvent
 * that gets Ping as a listener at start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Xml.Serialization;
using UnityEngine.Events;

public class ExampleClass : MonoBehaviour
{
    UnityEvent m_MyEvent;

    void Start()
    {
        if (m_MyEvent == null)
            m_MyEvent = new UnityEvent();

        m_MyEvent.AddListener(new UnityAction(Ping));
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (m_MyEvent != null)
                m_MyEvent.Invoke();
        }
    }

    void Ping()
    {
        Debug.Log("Ping");
    }
}
