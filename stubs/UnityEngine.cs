// Stand-in for the game engine's assemblies UnityEngine and UnityEngine.UI: only the members that
// src/ calls, and what Example/ needs to play the engine's part. The engine itself is not here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        public Transform transform { get; } = new Transform();

        /// <summary>Calls the script's method of that name, public or not, if it has one.</summary>
        public void SendMessage(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Transform
    {
        public Vector3 eulerAngles;

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = new Vector3(eulerAngles.x + xAngle, eulerAngles.y + yAngle, eulerAngles.z + zAngle);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    /// <summary>Sprites here keep no geometry, so the vectors and rectangles that describe it hold nothing.</summary>
    public struct Vector2
    {
        public static readonly Vector2 zero = new Vector2(0, 0);

        public Vector2(float x, float y) { }
    }

    public struct Rect
    {
        public Rect(Vector2 position, Vector2 size) { }
    }

    /// <summary>Set by whoever plays the engine, once a frame.</summary>
    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { Alpha1 }

    public static class Input
    {
        /// <summary>The keys held down in the current frame, set by whoever plays the engine.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
    }

    public static class Application
    {
        /// <summary>The StreamingAssets folder beside the built program, as in a player build.</summary>
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath { get; set; } = Directory.CreateDirectory(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Player")).FullName;
    }

    /// <summary>Reads a local file, a plain path or a file:// address, at once; as in the engine, a failed
    /// download gives no bytes and says why in error.</summary>
    public class WWW
    {
        public bool isDone = true;
        public byte[] bytes = new byte[0];
        public string error;

        public WWW(string url)
        {
            try
            {
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (IOException e)
            {
                error = e.Message;
            }
        }
    }

    public class Texture
    {
        protected Bitmap bitmap;

        public int width { get { return bitmap.Width; } }
        public int height { get { return bitmap.Height; } }
    }

    /// <summary>A picture held by System.Drawing, so that it is really decoded and encoded.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { bitmap = new Bitmap(width, height); }

        public bool LoadImage(byte[] data)
        {
            using (var image = Image.FromStream(new MemoryStream(data)))
                bitmap = new Bitmap(image);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
    }

    public class Sprite
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture };
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName) { }
    }

    /// <summary>The engine's bridge to Java: here it stands for the class of the same full name in stubs/.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaClass(string className) : base(className)
        {
            type = Type.GetType(className, true);
        }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Array.Find(type.GetMethods(), m => m.Name == methodName && m.GetParameters().Length == args.Length).Invoke(null, args);
        }

        public T GetStatic<T>(string fieldName) { return (T)type.GetField(fieldName).GetValue(null); }

        public void SetStatic<T>(string fieldName, T value) { type.GetField(fieldName).SetValue(null, value); }
    }
}

namespace UnityEngine.UI
{
    public class Image
    {
        public Sprite sprite;
    }
}
