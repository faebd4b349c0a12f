using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component with no behaviour.
/// </summary>
public class Timer : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        
    }
}
