// Stand-in for the Unity engine's player loop: Start, physics, Update, coroutines and OnGUI run
// frame by frame, messages are found by name on the scripts, and objects are copied and destroyed.
// Host is the one small public face for the program that plays a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 0.02f;

        // Runs one frame at FrameTime x Time.timeScale.
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            PhotonNetwork.Dispatch();
            foreach (MonoBehaviour script in Engine.Scripts())
            {
                Engine.Start(script);
            }
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour script in Engine.Scripts())
            {
                if (script.gameObject.activeInHierarchy && !script.destroyed)
                {
                    Engine.Start(script);
                    Engine.Send(script, "Update");
                }
            }
            Engine.StepCoroutines();
            GUI.Begin();
            foreach (MonoBehaviour script in Engine.Scripts())
            {
                if (script.gameObject.activeInHierarchy && !script.destroyed)
                {
                    Engine.Send(script, "OnGUI");
                }
            }
            GUI.End();
            Engine.DestroyQueued();
        }

        // The next frame's GUI.Button with this label returns true.
        public static void Click(string label)
        {
            GUI.click = label;
        }

        // The labels of the buttons drawn in the last frame.
        public static IReadOnlyList<string> Labels
        {
            get { return GUI.drawn; }
        }

        // Takes the object out of the scene as a prefab that Instantiate and
        // PhotonNetwork.Instantiate copy.
        public static void RegisterPrefab(string name, GameObject prefab)
        {
            foreach (GameObject go in Engine.Tree(prefab))
            {
                go.asset = true;
            }
            Engine.prefabs[name] = prefab;
        }

        // Empties the scene and the prefabs, as loading a new scene would.
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects)
            {
                go.destroyed = true;
            }
            Engine.objects.Clear();
            Engine.prefabs.Clear();
            Engine.coroutines.Clear();
            Engine.destroyQueue.Clear();
            Time.timeScale = 1;
            Physics2D.Reset();
            PhotonNetwork.Reset();
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static List<GameObject> ActiveObjects()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        internal static List<MonoBehaviour> Scripts()
        {
            return ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Start(MonoBehaviour script)
        {
            if (!script.started && script.gameObject.activeInHierarchy)
            {
                script.started = true;
                Send(script, "Start");
            }
        }

        // Calls the named method on the script, private ones too; false where the class has none.
        internal static bool Send(MonoBehaviour script, string name, params object[] args)
        {
            MethodInfo method = Find(script.GetType(), name);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                // As Unity's console: the exception is printed and the frame goes on.
                Console.Error.WriteLine(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
            return true;
        }

        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, name, args);
            }
        }

        // Calls the named method on the object's scripts where it carries the RPC mark (PunRPC or
        // RPC); a null args array means none.
        internal static void SendRpc(GameObject go, string name, Type mark, object[] args)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = Find(script.GetType(), name);
                if (method != null && method.IsDefined(mark, false))
                {
                    Send(script, name, args ?? new object[0]);
                }
            }
        }

        internal static void Broadcast(string name)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                Send(script, name);
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            // As in Unity, the routine runs at once up to its first yield.
            if (Advance(c))
            {
                coroutines.Add(c);
            }
            return c;
        }

        internal static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                    continue;
                }
                c.wait -= Time.deltaTime;
                if (c.wait <= 0 && !Advance(c))
                {
                    coroutines.Remove(c);
                }
            }
        }

        static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            // Any yield other than WaitForSeconds waits one frame, so yielding a nested coroutine
            // or WaitForEndOfFrame does not wait for it as Unity does.
            c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        internal static void DestroyQueued()
        {
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go)
                {
                    DestroyTree(go);
                }
                else if (obj is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// Unity sends OnDisable and OnDestroy to each destroyed script; this stub only marks them.
        /// </summary>
        static void DestroyTree(GameObject go)
        {
            go.transform.parent = null;
            foreach (GameObject g in Tree(go).ToList())
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(child => Tree(child.gameObject)));
        }

        // Copies the object with its children and components; public fields are copied, and those
        // that point inside the original point at the copy's parts.
        internal static GameObject Copy(GameObject source)
        {
            // Unity clones serialized fields, including private [SerializeField] ones and nested
            // serializable data, and skips non-serialized public ones. Here every public field is
            // copied, and any value other than an Object or an array is shared by reference, so
            // lists and class instances stay the original's.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            go.transform.parent = parent;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }
}
