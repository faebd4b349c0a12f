// Stand-in for Unity's object model: Object (with its fake null), GameObject, Component,
// Behaviour, MonoBehaviour (coroutines, Invoke), Transform, RectTransform, ScriptableObject, the
// coroutine yields and the Inspector attributes. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object counts as null, as in Unity.</summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => id;

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.DestroyLater(obj, t);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copy = Engine.Clone(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeFlag = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in components) if (type != typeof(RectTransform)) AddComponent(type);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Searches every child whether it is active or not, unlike Unity's
        /// GetComponentInChildren&lt;T&gt;(), which skips inactive GameObjects by default. The
        /// first match in depth-first order wins, because once found is set, the loop makes no
        /// further recursive calls.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
        {
            var found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(b => Engine.Find(b.GetType(), methodName, 0) != null).ToArray();
            foreach (var b in receivers) Engine.Call(b, methodName);
            if (receivers.Length == 0 && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) Engine.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            Engine.Stop(routine);
        }

        public void StopAllCoroutines() => Engine.StopAll(this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, at = Time.now + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == methodName);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, stopped;
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;

        internal bool Ready() => wait switch
        {
            WaitForSeconds _ => Time.now >= resumeAt,
            WaitForSecondsRealtime _ => Time.unscaledNow >= resumeAt,
            WaitUntil until => until.predicate(),
            Coroutine other => other.done,
            _ => true,
        };
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                SetParentRaw(value);
                position = p;
                rotation = r;
                localScale = value == null ? s : new Vector3(s.x / value.lossyScale.x, s.y / value.lossyScale.y, s.z / value.lossyScale.z);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Scales the point by lossyScale before rotating it, so this matches Unity only when no
        /// ancestor with non-uniform scale has a rotated descendant. Take a parent at the origin
        /// with scale (2,1,1) and a child turned 90° about z: Unity maps the child point (1,0,0) to
        /// (0,1,0), while this gives rotation * (2,0,0) = (0,2,0).
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>
        /// A root Transform has no parent here, so nothing happens, whereas Unity also reorders
        /// root objects within the scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            var siblings = parentTransform?.children;
            if (siblings == null) return;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }
    }

    /// <summary>
    /// An empty subclass that lacks Unity's RectTransform members, such as anchors, pivot and
    /// sizeDelta.
    /// </summary>
    public class RectTransform : Transform { }

    public class ScriptableObject : Object { }

    /// <summary>
    /// These attributes ignore their arguments and store nothing, unlike Unity's, which keep them
    /// (HeaderAttribute.header, RangeAttribute.min and max).
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
