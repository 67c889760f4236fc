// Stand-in for the Unity engine (not served here): what its serializer does to scripts' fields.
// Instantiate copies the serialized fields of a whole hierarchy and points references inside it
// at the copies; serialized lists, arrays and [Serializable] classes are never left null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Serializer
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly)
                        yield return f;
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System");

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static object New(Type t) =>
            t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>What the editor does to a saved object: OnValidate, then no null list, array or serializable class.</summary>
        internal static void Validate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>()) PlayerLoop.Send(b, "OnValidate");
            foreach (var c in go.components) Fill(c, 0);
        }

        static void Fill(object o, int depth)
        {
            // Nesting stops once depth passes 7 in this stub, which is sooner than Unity's
            // serializer, whose depth limit is ten levels.
            if (depth > 7) return;
            foreach (var f in SerializedFields(o.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                    else if (IsList(t) || IsSerializableClass(t)) f.SetValue(o, v = New(t));
                }
                if (v != null && IsSerializableClass(t)) Fill(v, depth + 1);
                else if (v is IEnumerable items && !(v is string))
                    foreach (var item in items) if (item != null && IsSerializableClass(item.GetType())) Fill(item, depth + 1);
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            // Any other Object comes back as the same instance in this stub, unlike Unity, which
            // copies it (a Material or ScriptableObject, for example).
            if (!(original is GameObject) && !(original is Component)) return original;
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            if (!source.inScene) foreach (var t in source.GetComponentsInChildren<Transform>(true)) Validate(t.gameObject);

            var map = new Dictionary<Object, Object>();
            bool edit = PlayerLoop.editMode;
            PlayerLoop.editMode = true;
            var root = CopyObjects(source, null, map);
            PlayerLoop.editMode = edit;
            root.name = source.name + "(Clone)";
            root.transform.SetParent(null, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;

            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in SerializedFields(c.GetType()))
                        f.SetValue(pair.Value, Copy(f.GetValue(c), map, 0));
            var clones = map.Values.OfType<GameObject>().ToList();
            foreach (var go in clones) Validate(go);
            if (!edit)
            {
                foreach (var go in clones) { go.inScene = true; PlayerLoop.sceneObjects.Add(go); }
                foreach (var go in clones) PlayerLoop.Refresh(go, false);
            }
            return (T)map[original];
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = source.tag, layer = source.layer
            };
            go.activeFlag = source.activeFlag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform r) ((RectTransform)go.transform).sizeDelta = r.sizeDelta;
            foreach (var c in source.components)
                if (!(c is Transform))
                {
                    var copy = go.AddComponent(c.GetType());
                    if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                    map[c] = copy;
                }
            foreach (var child in source.transform.children) CopyObjects(child.gameObject, go.transform, map);
            return go;
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (depth > 7) return null;
            var t = v.GetType();
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(Copy(item, map, depth + 1));
                return list;
            }
            if (IsSerializableClass(t))
            {
                var copy = New(t);
                foreach (var f in SerializedFields(t)) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
                return copy;
            }
            // A serialized field of any other reference type, such as a Dictionary, becomes null
            // on the clone in this stub, whereas Unity does not serialize that field and leaves
            // the clone its own initial value.
            return null;
        }
    }
}
