// Not part of Unity: the stand-in's side that the host program (player/) drives. It runs frames in
// Unity's order, loads the scenes that the host builds, and sends the scripts their messages.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal const string DontDestroyOnLoad = "DontDestroyOnLoad";

        /// <summary>Builds a scene's root objects by its name; the host sets it.</summary>
        public static Func<string, IEnumerable<GameObject>> SceneBuilder;
        public static bool Quitting;
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static readonly List<Action> pending = new List<Action>();
        internal static readonly List<(GameObject go, float t)> destroying = new List<(GameObject, float)>();
        static readonly List<string> loaded = new List<string>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wait)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static IReadOnlyList<string> LoadedScenes => loaded;
        /// <summary>Every object of the loaded scenes, in the order they came.</summary>
        public static IReadOnlyList<GameObject> Objects => world;

        public static void Press(KeyCode key) => Input.keys.Add(key);
        public static void Click(int button) => Input.buttons.Add(button);

        /// <summary>One frame of dt seconds: scene changes asked for before it, Start, Update, coroutines, physics, due Destroys.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            while (pending.Count > 0)
            {
                var change = pending[0];
                pending.RemoveAt(0);
                change();
            }
            foreach (var c in Live())
                if (!c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (var c in Live())
                if (c.started) Send(c, "Update");
            for (int i = 0; i < routines.Count; i++)
            {
                var r = routines[i];
                // A routine is dropped once its owner is no longer live, meaning its object is
                // inactive or destroyed.
                if (!r.owner.live) routines.RemoveAt(i--);
                else if ((r.wait -= dt) > 0) routines[i] = r;
                else if (!Advance(r.owner, r.routine, i)) routines.RemoveAt(i--);
            }
            // Bodies move only by velocity times dt, once per frame after Update and the
            // coroutines. Unity steps physics in fixed steps before Update.
            foreach (var body in Live().OfType<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * dt);
            for (int i = 0; i < destroying.Count; i++)
            {
                var d = destroying[i];
                if ((d.t -= dt) > 0) destroying[i] = d;
                else
                {
                    destroying.RemoveAt(i--);
                    DestroyNow(d.go);
                }
            }
            Input.keys.Clear();
            Input.buttons.Clear();
        }

        /// <summary>Destroys every object and forgets the loaded scenes and the read PlayerPrefs, as a new start of the game.</summary>
        public static void Reset()
        {
            foreach (var go in world.ToArray()) DestroyNow(go);
            loaded.Clear();
            pending.Clear();
            destroying.Clear();
            routines.Clear();
            PlayerPrefs.Forget();
            Quitting = false;
            Cursor.visible = true;
        }

        static IEnumerable<Component> Live() => world.ToArray().SelectMany(go => go.components.ToArray()).Where(c => c.live);

        static void Send(Component c, string message)
        {
            var method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            routines.Add((owner, routine, 0));
            if (!Advance(owner, routine, routines.Count - 1)) routines.RemoveAt(routines.Count - 1);
        }

        /// <summary>Runs the routine to its next yield and keeps its wait at index i.</summary>
        static bool Advance(MonoBehaviour owner, IEnumerator routine, int i)
        {
            if (!routine.MoveNext()) return false;
            // Any yielded value other than WaitForSeconds resumes on the next frame. Unity instead
            // runs a yielded IEnumerator to its end first and waits for the end of the frame on
            // WaitForEndOfFrame.
            routines[i] = (owner, routine, routine.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        internal static void Load(string name, bool single)
        {
            if (single)
            {
                foreach (var go in world.ToArray())
                    if (go.scene != DontDestroyOnLoad) DestroyNow(go);
                loaded.Clear();
            }
            var roots = SceneBuilder(name).ToList();
            loaded.Add(name);
            foreach (var root in roots) SetScene(root, name);
            foreach (var root in roots) Refresh(root);
        }

        internal static void Unload(string name)
        {
            foreach (var go in world.ToArray())
                if (go.scene == name) DestroyNow(go);
            loaded.Remove(name);
        }

        /// <summary>Puts the object and its children in the scene, into the world if they weren't.</summary>
        internal static void SetScene(GameObject go, string scene)
        {
            if (go.scene == null) world.Add(go);
            go.scene = scene;
            foreach (var child in go.Tf.children) SetScene(child.gameObject, scene);
        }

        internal static void Spawn(GameObject go)
        {
            SetScene(go, DontDestroyOnLoad);
            Refresh(go);
        }

        /// <summary>Awake and OnEnable for components that are now active in the world, OnDisable for those that no longer are.</summary>
        internal static void Refresh(GameObject go)
        {
            bool on = go.scene != null && !go.destroyed && go.activeInHierarchy;
            foreach (var c in go.components.ToArray())
            {
                if (on && !c.live)
                {
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
                    c.live = true;
                    Send(c, "OnEnable");
                }
                else if (!on && c.live)
                {
                    c.live = false;
                    Send(c, "OnDisable");
                }
            }
            foreach (var child in go.Tf.children.ToArray()) Refresh(child.gameObject);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            go.Tf.SetParent(null);
            MarkDestroyed(go);
            Refresh(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            world.Remove(go);
            foreach (var child in go.Tf.children) MarkDestroyed(child.gameObject);
        }

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original, copies);
            foreach (var c in copies.Values.OfType<Component>()) Repoint(c, copies);
            copy.Tf.SetParent(parent);
            // A null parent throws here at parent.gameObject, whereas Unity places the copy at the
            // root of the scene.
            SetScene(copy, parent.gameObject.scene);
            Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name, whereas Unity adds (Clone) to the name of a
            // clone.
            var go = new GameObject(original.name);
            go.SetActive(original.activeSelf);
            go.Tf.localPosition = original.Tf.localPosition;
            go.Tf.localScale = original.Tf.localScale;
            copies[original] = go;
            copies[original.Tf] = go.Tf;
            foreach (var c in original.components)
            {
                var k = (Component)c.Copy();
                k.awoken = k.live = k.started = false;
                go.components.Add(k);
                copies[c] = k;
            }
            foreach (var child in original.Tf.children) Copy(child.gameObject, copies).Tf.SetParent(go.Tf);
            return go;
        }

        /// <summary>Points the copy's references to parts of the original, and lists of them, at the copy's own parts.</summary>
        static void Repoint(Component c, Dictionary<Object, Object> copies)
        {
            for (var type = c.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(c);
                    if (value is Object o && copies.TryGetValue(o, out var mine)) field.SetValue(c, mine);
                    else if (value is IList list && field.FieldType.IsGenericType)
                    {
                        var own = (IList)Activator.CreateInstance(field.FieldType);
                        foreach (var e in list) own.Add(e is Object eo && copies.TryGetValue(eo, out var m) ? m : e);
                        field.SetValue(c, own);
                    }
                }
        }
    }
}
