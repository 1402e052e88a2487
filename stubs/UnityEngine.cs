// Stand-in for the Unity engine (UnityEngine): not the real engine. Maths, time, input, the camera,
// a plain 2D physics step and the looks (sprites, animators), with only the members that the
// scripts, the example host and the tests call. Nothing is drawn: art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => default;

        public Vector2 normalized
        {
            get
            {
                float length = MathF.Sqrt(x * x + y * y);
                return length > 1e-5f ? new Vector2(x / length, y / length) : zero;
            }
        }

        public void Normalize() => this = normalized;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>
    /// Kept as the Euler angles it was made from.
    /// </summary>
    public struct Quaternion
    {
        Vector3 angles;

        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angles = new Vector3(x, y, z) };
        /// <summary>
        /// Returns the angles exactly as given, so Euler(0, 0, -90) reads back (0, 0, -90); in
        /// Unity, eulerAngles is rebuilt from the rotation and comes back between 0 and 360, here
        /// (0, 0, 270).
        /// </summary>
        public Vector3 eulerAngles => angles;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    /// <summary>
    /// One generator: the same seed always gives the same draws.
    /// </summary>
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Draw(hueMin, hueMax), s = Draw(saturationMin, saturationMax), v = Draw(valueMin, valueMax);
            float Channel(float n)
            {
                float k = (n + h * 6) % 6;
                return v - v * s * Math.Max(0, Math.Min(k, Math.Min(4 - k, 1)));
            }
            return new Color(Channel(5), Channel(3), Channel(1));
        }

        static float Draw(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        // For the host: set by Quit, it ends the program.
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public enum KeyCode { Q, E }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;
        // Set by the host: where the player's mouse is.
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        // For the host: a press or release shows in the next frame only.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void SetMouseButton(bool down)
        {
            mouseDown |= down;
            mouseUp |= !down;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    /// <summary>
    /// One world unit per screen unit, from the camera's position.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), new Vector3(0, 0, 1));
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// A name that is not in the list is added and gets the next index (the first such name
        /// gives 6), unlike Unity, which returns -1 for a layer name that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName))
                names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>
        /// Both colliders are cast to CircleCollider2D, so any other collider type throws
        /// InvalidCastException here, while Unity tests the real shapes; the centres must be
        /// strictly closer than the sum of the radii.
        /// </summary>
        public bool IsTouching(Collider2D collider) =>
            Live && collider.Live && Distance(collider.transform.position) < ((CircleCollider2D)this).radius + ((CircleCollider2D)collider).radius;

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;

        internal float Distance(Vector2 point)
        {
            Vector2 centre = transform.position;
            return MathF.Sqrt((point.x - centre.x) * (point.x - centre.x) + (point.y - centre.y) * (point.y - centre.y));
        }
    }

    /// <summary>
    /// A circle centred on its transform.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1, drag, angularDrag = 0.05f;
        public Vector2 velocity;

        // Mass 1, applied over one physics step: the velocity grows by the force x the step's time.
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    /// <summary>
    /// While enabled it holds its body at target.
    /// </summary>
    public class TargetJoint2D : Behaviour
    {
        public Vector2 anchor, target;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The distance argument is ignored here, unlike Unity, which limits the ray by it; a hit
        /// only means that the ray's origin lies inside or on the circle.
        /// </summary>
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask) =>
            Engine.Live<CircleCollider2D>()
                .Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(ray.origin) <= c.radius)
                .Select(c => new RaycastHit2D { collider = c }).ToArray();

        /// <summary>
        /// Moves the bodies (gravity, drag, velocity), then sends the messages of the contacts that
        /// start or, for triggers, end.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>().ToList())
            {
                TargetJoint2D joint = body.GetComponent<TargetJoint2D>();
                // An enabled joint puts the body straight on its target with zero velocity and no
                // gravity for that step; Unity's TargetJoint2D pulls the body toward the target
                // with a spring instead.
                if (joint != null && joint.enabled)
                {
                    body.velocity = Vector2.zero;
                    body.transform.position = joint.target;
                    continue;
                }
                body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
                body.velocity = body.velocity * (1 / (1 + body.drag * deltaTime));
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }

            List<Collider2D> colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].IsTouching(colliders[j]) && touching.Add((colliders[i], colliders[j])) && !contacts.Contains((colliders[i], colliders[j])))
                    {
                        Collider2D a = colliders[i], b = colliders[j];
                        if (a.isTrigger || b.isTrigger)
                        {
                            Message(a, "OnTriggerEnter2D", b);
                            Message(b, "OnTriggerEnter2D", a);
                        }
                        else
                        {
                            Message(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                            Message(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                        }
                    }
            // Only pairs with a trigger get an exit message, while Unity also sends
            // OnCollisionExit2D when two solid colliders part; solid colliders here never push
            // each other apart, and the step only reports the contact.
            foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !touching.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList())
            {
                Message(a, "OnTriggerExit2D", b);
                Message(b, "OnTriggerExit2D", a);
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        static void Message(Collider2D receiver, string message, object other)
        {
            if (receiver.Live)
                foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(behaviour, message, other);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = new Color(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        // The triggers set, in order: the animation that plays.
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class ExecuteAlways : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The build's scene list: one builder a scene, filled by the host.
        public static readonly List<Action> scenes = new List<Action>();
        static int? pending;

        // As in the engine, the scene loads at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending is int index)
            {
                pending = null;
                Engine.Load(scenes[index]);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    public static class LayoutRebuilder
    {
        // Nothing is laid out or drawn here.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
