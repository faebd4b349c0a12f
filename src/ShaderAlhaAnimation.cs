using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Pulses material alpha between min and max; max should not be below min.
/// </summary>
public class ShaderAlhaAnimation : MonoBehaviour
{
    // Start is called before the first frame update
    [Range(0,1)]
    public float min;
    [Range(0,1)]
    public float max;
    
    private Material material;
    private Color color;
    private float Max;

    void Start()
    {
        material = GetComponent<MeshRenderer>().material;
        color = material.GetColor("_Color");
        Max = max - min;

        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // PingPong over Max (= max - min) plus min keeps alpha within [min, max].
        color.a = min + Mathf.PingPong( 0.8f * Time.time, Max);
        material.SetColor("_Color", color);
    }
}
