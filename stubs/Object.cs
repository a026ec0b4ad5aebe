// Stands in for the Unity engine's UnityEngine.Object; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a null reference counts as false or as equal to null here, unlike Unity, where a
        /// destroyed object does too.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
        public static bool operator ==(Object x, Object y) => ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !ReferenceEquals(x, y);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The stand-in holds no native memory, so there is nothing to free.
        /// </summary>
        public static void Destroy(Object obj)
        {
        }

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            (copy as GameObject).transform.position = position;
            return copy;
        }

        /// <summary>
        /// Copies the object tree with its components' fields; references and event listeners that
        /// point inside the original point at their copies. The copy wakes once it is in place.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original as GameObject, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = null;
            copy.transform.Attach(parent);
            GameObject.Changed(copy, false);
            return copy as T;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.active = original.active;
            copy.components.Clear();
            map[original] = copy;
            foreach (Component c in original.components)
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = cc;
                copy.components.Add(cc);
            }
            copy.transform = (Transform)map[original.transform];
            foreach (Transform child in original.transform)
                CloneTree(child.gameObject, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Private fields without SerializeField are copied as well, unlike Unity's
            // Instantiate, which copies only serialized state.
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Delegate d && d.Target is Object target && map.ContainsKey(target))
                return Delegate.CreateDelegate(d.GetType(), map[target], d.Method);
            if (value is UnityEventBase e)
            {
                UnityEventBase eventCopy = (UnityEventBase)Activator.CreateInstance(e.GetType());
                eventCopy.calls = (List<Delegate>)Remap(e.calls, map);
                return eventCopy;
            }
            if (value is Array a)
            {
                Array arrayCopy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                    arrayCopy.SetValue(Remap(a.GetValue(i), map), i);
                return arrayCopy;
            }
            if (value is IList list)
            {
                IList listCopy = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                    listCopy.Add(Remap(item, map));
                return listCopy;
            }
            return value;
        }
    }
}
