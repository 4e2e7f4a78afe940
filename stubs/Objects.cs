// Stands in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// ScriptableObject, Transform) and the attributes the scripts carry. Only what the game calls.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>As in Unity, a destroyed object, or a component of one, equals null.</summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Gone(a) ? null : a, Gone(b) ? null : b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        static bool Gone(Object o) => o is GameObject { destroyed: true } || o is Component { gameObject.destroyed: true };

        /// <summary>Copies the object, its children and their components under parent, at the parent's position.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent) => Host.Instantiate(original, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>A GameObject goes at the end of the frame once that much frame time has passed; other objects hold nothing to free.</summary>
        public static void Destroy(Object obj, float t)
        {
            // A component or any other object that is not a GameObject is left untouched in this
            // stub, unlike Unity, which removes a destroyed component from its GameObject.
            if (obj is GameObject go) Host.destroying.Add((go, t));
        }

        public static void DontDestroyOnLoad(Object target) => Host.SetScene((GameObject)target, Host.DontDestroyOnLoad);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.world.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// The transform is kept out of the components list, so GetComponent&lt;Transform&gt;()
        /// gives null in this stub, unlike Unity, which returns the object's Transform.
        /// </summary>
        readonly Transform tf = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal string scene;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            tf.gameObject = this;
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (tf.parent == null || tf.parent.gameObject.activeInHierarchy);
        public Transform transform => Alive().tf;
        internal Transform Tf => tf;

        public void SetActive(bool value)
        {
            Alive().activeSelf = value;
            if (scene != null) Host.Refresh(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        GameObject Alive() => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : this;
    }

    public class Component : Object
    {
        internal bool awoken, live, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(System.Collections.IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object { }

    /// <summary>Position is the parent's position plus the local offset; no rotation.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => (parent == null ? Vector3.zero : parent.position) + localPosition;
            set => localPosition = value - (parent == null ? Vector3.zero : parent.position);
        }

        /// <summary>Keeps the local offset, as Unity's SetParent(parent, false).</summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position by default. This one keeps
            // localPosition, so the world position moves with the new parent.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
