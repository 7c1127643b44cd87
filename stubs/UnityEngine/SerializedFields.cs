// Stand-in for Unity's serialization of scene/prefab data (see the rules at the top of Objects.cs): fills null
// serialized fields of a new component with placeholders, and copies serialized fields for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class SerializedFields
    {
        const int FillDepth = 1;

        // Fields Unity would serialize, of the game's own classes; and with stand-ins (other stubs) every field but those of the core classes.
        static IEnumerable<FieldInfo> Fields(Type type, bool withStandIns)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                var standIn = t.Assembly == typeof(Object).Assembly;
                if (standIn && !withStandIns) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (standIn || !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
            }
        }

        static bool Serialized(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsArray && t.GetArrayRank() == 1 && Serialized(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0])
            || t.IsValueType && t.Namespace == "UnityEngine" || IsSerializableClass(t) || t.IsValueType && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType;

        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
            && t.Namespace?.StartsWith("System") != true && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static void Fill(object target, GameObject owner, int depth)
        {
            if (depth > FillDepth) return;
            foreach (var f in Fields(target.GetType(), false))
            {
                if (f.GetValue(target) != null || f.GetCustomAttributes(true).Any(a => a.GetType().Name.StartsWith("Inject"))) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace != "Zenject")
                {
                    var child = new GameObject(f.Name, owner.asset);
                    if (!child.asset) PlayerLoop.objects.Add(child);
                    child.transform.Attach(owner.transform);
                    PlayerLoop.Refresh(child);
                    value = t == typeof(GameObject) ? child : child.AddComponent(t, depth + 1);
                }
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (IsSerializableClass(t))
                {
                    value = Activator.CreateInstance(t, true);
                    Fill(value, owner, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType(), true))
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || Serialized(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (var i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Copy(e, map));
                    return list;
            }
            if (!IsSerializableClass(v.GetType())) return v;
            var copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
