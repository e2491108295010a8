// Stand-in for the game engine: one world of GameObjects, its frame loop and its scene loading,
// written from what the game's scripts call.
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part that the example plays: the scene builders by build index and the frame.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> world = new();
        public static Action[] scenes;

        /// <summary>
        /// Start once before a script's first Update, then Update, then the physics step.
        /// </summary>
        public static void Frame()
        {
            Input.down = Input.pressed;
            Input.pressed = false;
            // Scripts here get Start and Update even when their enabled field is false, unlike
            // Unity, which calls them only on enabled behaviours.
            var scripts = world.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => !s.started)) script.started = Call(script, "Start");
            foreach (var script in scripts) Call(script, "Update");
            foreach (var body in world.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.transform.rotation = Quaternion.Euler(0, 0, body.transform.rotation.z + body.angularVelocity * Time.deltaTime);
        }

        internal static void Awake(GameObject gameObject)
        {
            foreach (var component in gameObject.components.Where(c => !c.awoken).ToList()) component.awoken = Call(component, "Awake");
        }

        /// <summary>
        /// Calls the script's own method of that name if its object is live and active.
        /// </summary>
        static bool Call(Component component, string name)
        {
            if (component == null || !component.gameObject.activeInHierarchy) return false;
            component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            return true;
        }
    }

    public class Object
    {
        internal bool destroyed;

        /// <summary>
        /// A destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.world.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static void Destroy(GameObject gameObject)
        {
            foreach (var child in gameObject.Children()) Destroy(child);
            // Destruction takes effect at once here; Unity's Destroy waits until after the current
            // Update loop.
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Engine.world.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Component component)
        {
            var root = component.transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.kept = true;
        }

        /// <summary>
        /// Clones the object with its components; fields that point at the original or its
        /// components point at the clone's.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            var copies = new Dictionary<object, object> { [original] = clone };
            clone.components.Clear();
            // Only this object is copied, not its children, whereas Unity's Instantiate clones the
            // whole hierarchy below it.
            foreach (var component in original.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                copy.awoken = copy.started = false;
                clone.components.Add(copy);
                copies[component] = copy;
            }
            foreach (var copy in clone.components)
                foreach (var field in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(copy) is Object value && copies.TryGetValue(value, out var mapped)) field.SetValue(copy, mapped);
            clone.transform.SetPositionAndRotation(position, rotation);
            Engine.Awake(clone);
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag;
        public int layer;
        internal bool activeSelf = true;
        internal bool kept;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.world.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here, unlike Unity, which calls OnEnable on activation and Awake
        /// on the first one.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // AddComponent runs no Awake here; in Unity, Awake runs at once when the object is
            // active.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(Children().SelectMany(g => g.GetComponentsInChildren<T>())).ToArray();

        internal List<GameObject> Children() => Engine.world.Where(g => g.transform.parent == transform).ToList();

        public static GameObject Find(string name) => Engine.world.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.world.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public bool enabled = true;
        internal bool awoken;
        internal bool started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component { }

    /// <summary>
    /// Position and z rotation, world values through the parent.
    /// </summary>
    public class Transform : Component
    {
        /// <summary>
        /// Assigning parent keeps the local values, so the world position moves with the new
        /// parent; Unity's parent setter keeps the world position instead.
        /// </summary>
        public Transform parent;
        Vector3 localPosition;
        float localAngle;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.rotation.z);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.rotation.z);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, localAngle + (parent == null ? 0 : parent.rotation.z));
            set => localAngle = value.z - (parent == null ? 0 : parent.rotation.z);
        }

        public void Translate(float x, float y, float z) => position += Turn(new Vector3(x, y, z), rotation.z);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            var radians = degrees * MathF.PI / 180;
            return new Vector3(v.x * MathF.Cos(radians) - v.y * MathF.Sin(radians), v.x * MathF.Sin(radians) + v.y * MathF.Cos(radians), v.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Destroys all that is not kept, builds scene i with the example's builder and wakes it.
        /// </summary>
        public static void LoadScene(int i)
        {
            // The old objects go and the new scene is built within this call; Unity's LoadScene
            // only completes in the next frame.
            foreach (var gameObject in Engine.world.Where(g => g.transform.parent == null && !g.kept).ToList()) Object.Destroy(gameObject);
            active = i;
            Engine.scenes[i]();
            Engine.world.ToList().ForEach(Engine.Awake);
        }
    }
}
