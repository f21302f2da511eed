// Stand-in for the Unity engine (UnityEngine): the built-in components the game's scripts use. Drawing,
// physics and audio output are the engine's work; these keep the state the scripts set and read.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        /// <summary>
        /// material is sharedMaterial itself here, so a change reaches every renderer sharing it;
        /// Unity's Renderer.material gives the renderer its own copy on first use.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Likewise mesh is sharedMesh itself, where Unity's MeshFilter.mesh copies it for this
        /// filter on first use.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    /// <summary>Projects as an orthographic camera of the given size centred on its transform.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;
        public float aspect = 1.5f;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                return GameObject.all.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            return new Vector3(p.x / (2 * orthographicSize * aspect) + 0.5f, p.y / (2 * orthographicSize) + 0.5f, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToCameraMatrix { get { return Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(transform.rotation), Vector3.one) * Matrix4x4.TRS(-transform.position, Quaternion.identity, Vector3.one); } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider;
    }

    public enum ForceMode
    {
        Impulse
    }

    /// <summary>Forces move a body in the engine's physics step, which is the engine's work.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddTorque(Vector3 torque) { }
    }

    [RequireComponent(typeof(Renderer))]
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float duration = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private readonly AnimationState state = new AnimationState();

        /// <summary>
        /// Only the clip in clip has a state; other names give null, unlike Unity, where each clip
        /// added to the Animation has one.
        /// </summary>
        public AnimationState this[string name] { get { return clip != null && clip.name == name ? state : null; } }

    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        private bool playing;
        private bool paused;

        public bool isPlaying { get { return playing && !paused; } }
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public struct RaycastHit
    {
    }
}
