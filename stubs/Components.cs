// Stand-in for Unity's audio, animation and rendering components: AudioSource, AudioClip,
// Animator (parameters, and IK applied to the bones the host names with SetIKBone), Renderer,
// MeshRenderer, SkinnedMeshRenderer, LineRenderer, Material, Texture and Sprite. Nothing is heard
// or drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        bool paused;
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop or Pause, since nothing here ends playback; in Unity
            // it turns false by itself when the clip finishes.
            isPlaying = true;
            paused = false;
        }

        public void Stop() => isPlaying = paused = false;

        public void Pause()
        {
            paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip) { }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        class Goal
        {
            public Transform bone;
            public Vector3 restPosition, position;
            public Quaternion restRotation, rotation;
            public float positionWeight, rotationWeight;
        }

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<AvatarIKGoal, Goal> goals = new Dictionary<AvatarIKGoal, Goal>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;

        /// <summary>Stand-in: the rig's bone for a goal; its pose now is its rest pose.</summary>
        public void SetIKBone(AvatarIKGoal goal, Transform bone) =>
            goals[goal] = new Goal { bone = bone, restPosition = bone.localPosition, restRotation = bone.localRotation };

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { if (goals.TryGetValue(goal, out var g)) g.positionWeight = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { if (goals.TryGetValue(goal, out var g)) g.rotationWeight = value; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { if (goals.TryGetValue(goal, out var g)) g.position = goalPosition; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { if (goals.TryGetValue(goal, out var g)) g.rotation = goalRotation; }

        /// <summary>Each frame the bones start from their rest pose; OnAnimatorIK sets the goals,
        /// and each bone moves toward its goal by the goal's weights.</summary>
        internal void ApplyIK()
        {
            foreach (var g in goals.Values) g.positionWeight = g.rotationWeight = 0;
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (b.started && b.enabled) Engine.Call(b, "OnAnimatorIK", 0);
            foreach (var g in goals.Values.Where(g => g.bone))
            {
                g.bone.localPosition = g.restPosition;
                g.bone.localRotation = g.restRotation;
                if (g.positionWeight > 0) g.bone.position = Vector3.Lerp(g.bone.position, g.position, g.positionWeight);
                if (g.rotationWeight > 0) g.bone.rotation = Quaternion.Slerp(g.bone.rotation, g.rotation, g.rotationWeight);
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            textures = new Dictionary<string, Texture>(source.textures);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };

        /// <summary>
        /// Reading or writing material here uses the shared array entry directly. Unity's
        /// renderer.material instead makes an instance of the material, and its materials getter
        /// returns a copy of the array, so writing into that copy does not change the renderer.
        /// </summary>
        public Material material
        {
            get => materials[0];
            set => materials[0] = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, this.positions, System.Math.Min(positions.Length, this.positions.Length));
    }
}
