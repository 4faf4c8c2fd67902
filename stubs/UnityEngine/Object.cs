// Stand-in for the Unity engine: UnityEngine.Object (identity, destroy, find, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// Only a GameObject can be cloned here, because any other Object fails the cast; Unity
        /// also clones a Component, together with its GameObject, and other assets.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Cloner.Clone((GameObject)(Object)original);

        /// <summary>Removed at the end of the frame in which t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0) => PlayerLoop.destroyQueue.Add((obj, Time.time + t));

        /// <summary>
        /// The body is empty, so PlayerLoop.Reset still destroys the object, while Unity keeps such
        /// an object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => PlayerLoop.Find<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => PlayerLoop.Find<T>().ToArray();
    }

    /// <summary>
    /// Instantiate: copies a GameObject tree with new component instances, copies what Unity serializes
    /// (public fields of game scripts, the engine components' own state) and points every reference to an
    /// object inside the tree at its clone.
    /// </summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(original, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            root.name = original.name + "(Clone)";
            root.active = original.active;
            if (root.active) PlayerLoop.Activate(root);
            return root;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            var go = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.active = false;
            go.tag = original.tag;
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.localPosition = original.transform.position;
            go.transform.rotation = original.transform.rotation;
            go.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children.ToList())
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.active = child.gameObject.active;
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of game scripts are skipped even when they carry
                    // SerializeField, whereas Unity copies them.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || !(f.IsPublic || engineType) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (TryMap(f.GetValue(from), map, out object value))
                        f.SetValue(to, value);
                }
            }
        }

        /// <summary>False for a value that Unity would not serialize, which the clone keeps as constructed.</summary>
        static bool TryMap(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            switch (value)
            {
                case null:
                case string _:
                    return true;
                case Object o:
                    result = map.TryGetValue(o, out object mapped) ? mapped : o;
                    return true;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(TryMap(array.GetValue(i), map, out object element) ? element : null, i);
                    result = arrayCopy;
                    return true;
                case IList list when value.GetType().IsGenericType:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        listCopy.Add(TryMap(item, map, out object element) ? element : null);
                    result = listCopy;
                    return true;
            }
            Type type = value.GetType();
            if (type.IsValueType)
                return true;
            if ((type.Attributes & TypeAttributes.Serializable) == 0)
                return false;
            result = Activator.CreateInstance(type, true);
            CopyFields(value, result, map);
            return true;
        }
    }
}
