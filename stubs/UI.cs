// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button, Scrollbar, InputField, Toggle;
// Canvas, RectTransformUtility) and UnityEngine.Events (UnityEvent, UnityAction). Nothing is drawn:
// the components keep the values a player would see.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point on the rectangle's plane, in its local space; with no camera
        /// the screen point is taken as a world point, as for an overlay canvas.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = screenPoint;
            if (cam != null)
            {
                var ray = cam.ScreenPointToRay(screenPoint);
                var normal = rect.rotation * Vector3.forward;
                world = ray.origin + ray.direction * (Vector3.Dot(rect.position - ray.origin, normal) / Vector3.Dot(ray.direction, normal));
            }
            localPoint = rect.InverseTransformPoint(world);
            // Returns true in every case in this stub, whereas Unity returns false when the
            // camera's ray does not meet the rectangle's plane.
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }

    public class InputField : MonoBehaviour
    {
        string value = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        public string text
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}
