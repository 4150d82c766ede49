// Stands in for UnityEngine.JsonUtility: Unity's field rules on top of Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(text) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                serializer.Serialize(writer, obj);
            return text.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Malformed text throws Newtonsoft's JsonReaderException here, where Unity's FromJson
            // throws ArgumentException; Unity also refuses MonoBehaviour and ScriptableObject
            // types, and nothing here checks for them.
            using (var reader = new JsonTextReader(new StringReader(json)))
                return serializer.Deserialize(reader, type);
        }

        // The fields Unity serializes, by field name; references to engine objects are left out.
        class UnityFields : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var list = new List<JsonProperty>();
                foreach (FieldInfo f in Serialization.Fields(type))
                {
                    Type t = f.FieldType.IsArray ? f.FieldType.GetElementType()
                        : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
                    // Unity writes such a reference as an object holding an instanceID; here the
                    // field is neither written nor read.
                    if (typeof(Object).IsAssignableFrom(t)) continue;
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.PropertyName = f.Name;
                    p.Readable = p.Writable = true;
                    p.Ignored = false;
                    p.ValueProvider = new NoNulls(p.ValueProvider, f);
                    list.Add(p);
                }
                return list;
            }
        }

        // Unity writes no nulls: an empty string, an empty collection, a fresh instance.
        class NoNulls : IValueProvider
        {
            readonly IValueProvider inner;
            readonly FieldInfo field;

            public NoNulls(IValueProvider inner, FieldInfo field) { this.inner = inner; this.field = field; }

            public void SetValue(object target, object value) => inner.SetValue(target, value);

            public object GetValue(object target)
            {
                object v = inner.GetValue(target);
                Type t = field.FieldType;
                if (v != null || t.IsValueType) return v;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                if (t != field.DeclaringType && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
                return null;
            }
        }
    }
}
