// Stand-in for the Unity engine's asset data. An asset (a ScriptableObject, an AudioClip) that
// Resources loads is read from a JSON file of its serialized fields at that resource path, by the
// engine's rules: public and [SerializeField] fields; a string where an asset is expected is the
// resource path of that asset; "m_Script" names a ScriptableObject's class. Serialized fields of
// [Serializable] classes, arrays, lists and strings are never null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Assets
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new SerializedFields(),
            Converters = { new AssetReference() }
        });

        internal static Object FromJson(string path, string json, Type type)
        {
            JObject data = JObject.Parse(json);
            JToken script = data["m_Script"];
            if (script != null)
            {
                data.Remove("m_Script");
                type = ScriptType((string)script, type);
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            using (JsonReader reader = data.CreateReader())
                serializer.Populate(reader, asset);
            Ready(asset);
            return asset;
        }

        static Type ScriptType(string name, Type expected)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in assembly.GetTypes())
                    if ((t.Name == name || t.FullName == name) && expected.IsAssignableFrom(t))
                        return t;
            throw new TypeLoadException("No script " + name + " for an asset of type " + expected.Name);
        }

        /// <summary>Fills the null serialized fields, then sends the asset Awake and OnEnable.</summary>
        internal static void Ready(Object asset)
        {
            Fill(asset, 0);
            foreach (string message in new[] { "Awake", "OnEnable" })
                for (Type t = asset.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    MethodInfo method = t.GetMethod(message, Fields, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        method.Invoke(asset, null);
                        break;
                    }
                }
        }

        static void Fill(object target, int depth)
        {
            // Filling stops after 7 levels of nested objects here, where Unity's serializer
            // follows up to 10 levels.
            for (Type t = target.GetType(); depth < 7 && t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    Type type = field.FieldType;
                    if (field.IsInitOnly || !Cloner.IsSerialized(field) || typeof(Object).IsAssignableFrom(type))
                        continue;
                    object value = field.GetValue(target);
                    bool serializable = type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly;
                    if (value == null)
                    {
                        if (type == typeof(string))
                            value = "";
                        else if (type.IsArray)
                            value = Array.CreateInstance(type.GetElementType(), 0);
                        else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                            value = Activator.CreateInstance(type);
                        else if (serializable && !type.IsAbstract)
                            value = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
                        field.SetValue(target, value);
                    }
                    if (value != null && serializable)
                        Fill(value, depth + 1);
                }
        }

        sealed class SerializedFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                // Any public or [SerializeField] field is read, whatever its type, so a Dictionary
                // or a class without [Serializable] is filled from the JSON too, where Unity's
                // serializer skips such fields.
                for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(Fields))
                        if (!field.IsInitOnly && Cloner.IsSerialized(field))
                            members.Add(field);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        sealed class AssetReference : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override bool CanWrite { get { return false; } }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.String ? Resources.Load((string)reader.Value, objectType) : null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
