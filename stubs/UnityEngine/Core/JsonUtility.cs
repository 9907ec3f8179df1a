// Stand-in for the Unity engine: JsonUtility, writing and reading an object's serialized fields (public or [SerializeField]) as JSON through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : WriteFields(obj, obj.GetType(), 0).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            var obj = Create(type);
            // Malformed text makes JsonNode.Parse throw a JsonException here, where Unity throws
            // an ArgumentException.
            if (!string.IsNullOrWhiteSpace(json)) obj = Read(JsonNode.Parse(json), type, obj, 0);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrWhiteSpace(json)) return;
            ReadFields(JsonNode.Parse(json), objectToOverwrite.GetType(), objectToOverwrite, 0);
        }

        static object Create(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type);
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
        }

        // The serialized fields, base class first, as Unity writes them.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour)
                 && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static JsonNode Write(object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type)) return new JsonObject { ["instanceID"] = value is Object o && o ? o.GetInstanceID() : 0 };
            if (type == typeof(string)) return JsonValue.Create((string)value ?? "");
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type.IsPrimitive || type == typeof(decimal)) return JsonSerializer.SerializeToNode(value, type);
            var element = ElementType(type);
            if (element != null)
            {
                var array = new JsonArray();
                if (value != null) foreach (var item in (IList)value) array.Add(Write(item, element, depth + 1));
                return array;
            }
            // Any other type is written field by field here, while Unity writes a custom class
            // only when it is marked [Serializable] and leaves out types it cannot serialize; a
            // Dictionary field, for one, comes out here as an empty object.
            return WriteFields(value, type, depth);
        }

        static JsonObject WriteFields(object value, Type type, int depth)
        {
            var obj = new JsonObject();
            if (value == null || depth > 10) return obj;
            foreach (var f in Fields(type)) obj[f.Name] = Write(f.GetValue(value), f.FieldType, depth + 1);
            return obj;
        }

        static object Read(JsonNode node, Type type, object existing, int depth)
        {
            if (node == null) return existing;
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(string) || type.IsPrimitive || type == typeof(decimal)) return node.Deserialize(type);
            var element = ElementType(type);
            if (element != null)
            {
                if (!(node is JsonArray array)) return existing;
                var items = array.Select(n => Read(n, element, element.IsValueType || element == typeof(string) ? null : Create(element), depth + 1)).ToList();
                if (type.IsArray)
                {
                    var result = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
                    return result;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            return ReadFields(node, type, existing, depth);
        }

        static object ReadFields(JsonNode node, Type type, object existing, int depth)
        {
            if (!(node is JsonObject obj) || depth > 10) return existing;
            var target = existing ?? Create(type);
            foreach (var f in Fields(type))
                if (obj.TryGetPropertyValue(f.Name, out var child))
                    f.SetValue(target, Read(child, f.FieldType, f.GetValue(target), depth + 1));
            return target;
        }
    }
}
