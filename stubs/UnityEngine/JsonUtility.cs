// Stand-in for UnityEngine.JsonUtility (the Unity engine is not available here): JSON over the
// serialized fields of an object, as the engine's serializer sees them.
using System;
using System.Collections;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return Write(obj, obj.GetType(), true).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var obj = Serializer.New(type);
            // Malformed JSON makes JsonNode.Parse throw System.Text.Json's JsonException here,
            // where Unity reports a JSON parse error as an ArgumentException.
            Read(JsonNode.Parse(json), obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Read(JsonNode.Parse(json), objectToOverwrite);
        }

        /// <summary>An engine object inside another is written as its instance id.</summary>
        static JsonNode Write(object value, Type type, bool top = false)
        {
            if (value == null && typeof(Object).IsAssignableFrom(type)) return new JsonObject { ["instanceID"] = 0 };
            if (value == null) value = type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Serializer.New(type);
            switch (value)
            {
                case Object o when !top: return new JsonObject { ["instanceID"] = o.GetInstanceID() };
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
            }
            var t = value.GetType();
            if (t.IsPrimitive) return JsonValue.Create(Convert.ToInt64(value));
            if (value is IList list)
            {
                var array = new JsonArray();
                var element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                foreach (var item in list) array.Add(Write(item, element));
                return array;
            }
            var node = new JsonObject();
            if (value is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
            foreach (var f in Serializer.Fields(t))
            {
                if (!Serializer.IsSerializable(f.FieldType)) continue;
                node[f.Name] = Write(f.GetValue(value), f.FieldType);
            }
            return node;
        }

        static object ReadValue(JsonNode node, Type type, object existing)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            if (type == typeof(string)) return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (node is JsonArray array)
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new ArrayList();
                foreach (var item in array) items.Add(ReadValue(item, element, null));
                if (type.IsArray) return items.ToArray(element);
                var list = (IList)Serializer.New(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            var obj = existing ?? Serializer.New(type);
            Read(node, obj);
            return obj;
        }

        static void Read(JsonNode node, object obj)
        {
            if (!(node is JsonObject o)) return;
            foreach (var f in Serializer.Fields(obj.GetType()))
            {
                if (!o.TryGetPropertyValue(f.Name, out var value) || !Serializer.IsSerializable(f.FieldType)) continue;
                try { f.SetValue(obj, ReadValue(value, f.FieldType, f.GetValue(obj))); }
                catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is InvalidCastException) { }
            }
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }
    }
}
