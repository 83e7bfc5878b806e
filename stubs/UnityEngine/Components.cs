// Plain stand-in for the Unity engine (Animator, AudioSource, Camera, renderers, ParticleSystem): they keep the values
// set on them and play, render and emit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip clipField;

        public AnimationClip clip
        {
            get { return clipField; }
        }
    }

    // Keeps its parameters; no clip plays, so the current clip is a blank one.
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly AnimationClip current = new AnimationClip();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && (bool)v;
        }

        // no name is no parameter of the controller: nothing is set, as the engine only warns
        public void SetBool(string name, bool value)
        {
            if (name != null)
            {
                parameters[name] = value;
            }
        }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) ? (float)v : 0f;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        /// <summary>
        /// layerIndex is ignored, and the same single blank clip always comes back. Unity instead
        /// gives the clips now playing on that layer, which can be none.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[] { new AnimatorClipInfo { clipField = current } };
        }
    }

    // Plays nothing; clips are blank and last no time, so only a looping source stays playing.
    public sealed class AudioSource : Behaviour
    {
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public bool isPlaying
        {
            get { return playing && loop; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    // An orthographic camera: orthographicSize is half the screen height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.objects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// This ignores the camera's rotation and any perspective projection. Unity's
        /// ScreenToWorldPoint and WorldToScreenPoint take both into account.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width * 0.5f) * unit, cam.y + (position.y - Screen.height * 0.5f) * unit, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = orthographicSize * 2f / Screen.height;
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / unit + Screen.width * 0.5f, (position.y - cam.y) / unit + Screen.height * 0.5f, position.z - cam.z);
        }
    }

    public class Renderer : Component
    {
        int _sortingLayerID;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public int sortingLayerID
        {
            get { return _sortingLayerID; }
            set { _sortingLayerID = value; }
        }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(_sortingLayerID); }
            set { _sortingLayerID = SortingLayer.NameToID(value); }
        }
    }

    public enum SpriteMaskInteraction
    {
        None = 0,
        VisibleOutsideMask = 2
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    // Sorting layers are numbered as their names are first met; "Default" is 0.
    public struct SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            int id = names.IndexOf(name);
            if (id < 0)
            {
                names.Add(name);
                id = names.Count - 1;
            }
            return id;
        }

        internal static string IDToName(int id)
        {
            return id >= 0 && id < names.Count ? names[id] : "";
        }
    }

    public sealed class ParticleSystem : Component
    {
        public struct ShapeModule
        {
            internal float arcField;

            public float arc
            {
                get { return arcField; }
            }
        }

        /// <summary>
        /// The shape's arc can only be read in this stub. In Unity, ShapeModule.arc can also be
        /// set, and the value writes through to the particle system.
        /// </summary>
        internal float arc = 360f;

        public ShapeModule shape
        {
            get { return new ShapeModule { arcField = arc }; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
