// Stands in for UnityEngine.JsonUtility: System.Text.Json over public fields only, as Unity serializes.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = Options(false), pretty = Options(true);

        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, compact);

        static JsonSerializerOptions Options(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, TypeInfoResolver = resolver };
        }

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            // Private fields marked SerializeField are dropped here as well, because
            // System.Text.Json includes only public fields, whereas Unity's JsonUtility writes
            // them.
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))) info.Properties.RemoveAt(i);
        }
    }
}
