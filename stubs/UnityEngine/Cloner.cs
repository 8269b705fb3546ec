// Stand-in for the Unity engine's Instantiate: clones a whole hierarchy, copies every field of every
// component and points references into the cloned hierarchy (also in lists, arrays and events) at
// their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Shell(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from)
                    CopyFields(from, pair.Value, from.GetType(), map);
            }
            if (parent == null)
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                root.transform.localScale = source.transform.lossyScale;
            }
            else
                root.transform.SetParent(parent, false);
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            foreach (object clone in map.Values)
            {
                if (clone is Component c)
                    Engine.Register(c);
            }
            root.SetActive(source.m_ActiveSelf);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject Shell(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_ActiveSelf = false;
            go.m_Layer = source.m_Layer;
            go.m_Tag = source.m_Tag;
            map[source] = go;
            map[source.transform] = go.transform;
            for (int i = 1; i < source.m_Components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.m_Components[i].GetType());
                c.m_GameObject = go;
                go.m_Components.Add(c);
                map[source.m_Components[i]] = c;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject copy = Shell(child.m_GameObject, map);
                copy.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
                Engine.s_Roots.Remove(copy);
                copy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(copy.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field without NonSerialized is copied, private ones too, and
                    // delegates and objects of classes not marked Serializable stay shared with
                    // the original; Unity's Instantiate copies only the fields it serializes and
                    // leaves the others at their defaults in the clone.
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, Copy(f.GetValue(from), map));
                }
            }
        }

        internal static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object obj)
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            if (value is Events.UnityEvent e)
                return e.CloneFor(map);
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Copy(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, value.GetType(), map);
                return copy;
            }
            return value;
        }
    }
}
