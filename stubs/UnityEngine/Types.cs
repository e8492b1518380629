// Stand-in for the Unity engine, written from the game's calls: values, input, prefs, sound and log.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }

        public static Vector2 operator -(Vector2 v) { return new Vector2(-v.x, -v.y); }
        /// <summary>
        /// The comparison here is exact, while Unity's == counts vectors closer than about 1e-5 as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Only a float overload exists, so integer arguments also get a float, and max is never
        /// returned. Unity's float Range includes max, and its int overload returns an int below
        /// max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + random.NextSingle() * (max - min);
        }
    }

    // Kept in a text file beside the build output, a line a key.
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if(values == null)
            {
                values = new Dictionary<string, int>();
                if(File.Exists(file))
                    foreach(var line in File.ReadAllLines(file))
                        values[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
            }
            return values;
        }

        public static int GetInt(string key)
        {
            return Values().GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D }

    // Keys down in the current frame, by name: up, down, left, right, w, a, s, d, space.
    public static class Input
    {
        internal static string[] keys = new string[0];

        public static bool GetKey(KeyCode key)
        {
            // Here GetKey and GetKeyDown both test the current frame's keys, whereas Unity
            // separates keys being held from keys newly pressed.
            return GetKeyDown(key.ToString().Replace("Arrow", "").ToLower());
        }

        public static bool GetKeyDown(string name)
        {
            return keys.Contains(name);
        }
    }

    public class AudioClip : Object
    {
    }

    // No sound device: playing writes the clip's name.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Ends the host's frame loop, not the process.
    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }
}
