// Stand-in for the engine's data services: PlayerPrefs in a file, JsonUtility (handing on to Newtonsoft.Json) and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Typed preferences kept in a JSON file: PLAYERPREFS_PATH, else a file in the temp folder.
    /// </summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath =>
            Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string path && path != "" ? path : System.IO.Path.Combine(System.IO.Path.GetTempPath(), "playerprefs.json");

        private static Store Data => store ??= File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out float value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Set(Data.Ints, key, value);
        public static void SetFloat(string key, float value) => Set(Data.Floats, key, value);
        public static void SetString(string key, string value) => Set(Data.Strings, key, value);

        public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));

        private static void Set<T>(Dictionary<string, T> values, string key, T value)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
            values[key] = value;
            // Every Set writes the whole file at once; Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }
    }

    /// <summary>
    /// JSON with the engine's rules: serialized fields only, enums as numbers, collections replaced whole,
    /// and a nested engine object written as its instance id.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json))
                JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        private class FieldsResolver : DefaultContractResolver
        {
            private static readonly InstanceIdConverter instanceIdConverter = new InstanceIdConverter();

            /// <summary>
            /// Every public or [SerializeField] field is included, such as dictionaries and classes
            /// without [Serializable], which Unity's JsonUtility leaves out.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                EngineHost.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                Type type = property.PropertyType;
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(type))
                    property.Converter = instanceIdConverter;
                else if (element != null && typeof(Object).IsAssignableFrom(element))
                    property.ItemConverter = instanceIdConverter;
                return property;
            }
        }

        private class InstanceIdConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                new JObject { ["instanceID"] = value is Object obj && obj ? obj.GetInstanceID() : 0 }.WriteTo(writer);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                return token.Type == JTokenType.Object ? EngineHost.Find((int)token["instanceID"]) : null;
            }
        }
    }

    /// <summary>
    /// Loads an asset by name from the objects the host has made.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The path must equal an object's name among the host's objects; Unity reads it relative
        /// to a Resources folder, so a path that includes folders finds nothing here.
        /// </summary>
        public static T Load<T>(string path) where T : Object =>
            EngineHost.AllObjects.OfType<T>().FirstOrDefault(asset => asset && asset.name == path);
    }
}
