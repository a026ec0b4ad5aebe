// Stands in for the Unity engine's runtime services, attributes, scene manager and Android
// permissions; it is not the engine. JSON is read with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static string persistentDataPath => System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "part")).FullName;
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue) => strings.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => strings[key] = value;
    }

    /// <summary>
    /// Reads a JSON object's keys into the public fields of the same name.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            T result = Activator.CreateInstance<T>();
            FromJsonOverwrite(json, result);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            foreach (JsonProperty property in JsonDocument.Parse(json).RootElement.EnumerateObject())
            {
                FieldInfo field = objectToOverwrite.GetType().GetField(property.Name);
                if (field != null)
                    field.SetValue(objectToOverwrite, property.Value.Deserialize(field.FieldType, options));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Logs the scene it would load.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Debug.Log("LoadScene " + sceneBuildIndex);
    }
}

namespace UnityEngine.Android
{
    /// <summary>
    /// Grants what is requested, as a user tapping Allow would.
    /// </summary>
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        static readonly HashSet<string> granted = new HashSet<string>();
        public static bool HasUserAuthorizedPermission(string permission) => granted.Contains(permission);
        public static void RequestUserPermission(string permission) => granted.Add(permission);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
