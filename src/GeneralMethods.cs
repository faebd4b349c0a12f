/*
 * Static helpers for tolerance checks on rotations, positions and floats, plus a layer change that
 * can spread through a whole hierarchy.
 */
using UnityEngine;

public class GeneralMethods
{
    public static bool CompareRotation(Quaternion a, Quaternion b, float threshold)
    {
        return (Quaternion.Angle(a, b) <= threshold);
    }

    public static bool ComparePosition(Vector3 a, Vector3 b, float threshold)
    {
        return (Vector3.Distance(a, b)<= threshold);
    }

    public static bool SharpApproximation(float a, float b, float threshold)
    {
        // Same test as |a - b| <= threshold, e.g. 1.0 and 1.05 with 0.1 pass.
        return (!(Mathf.Abs(a - b) > threshold));
    }

    public static void ChangeLayer(GameObject obj, string layer, bool ApplyOnChildren)
    {
        int layerIndex = LayerMask.NameToLayer(layer);
        obj.layer = layerIndex;

        if(ApplyOnChildren)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform child = obj.transform.GetChild(i);
                // Children with their own children recurse, which also sets the child's layer;
                // leaves are set directly.
                if(child.childCount>0)
                {
                    ChangeLayer(child.gameObject,layer,true);
                }
                else
                {
                    child.gameObject.layer = layerIndex;
                }
            }
        }
    }
}
