// Stand-in for the game engine (UnityEngine), not the engine: the application, saved settings,
// scene loading and the attributes that the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }

        /// <summary>
        /// There is no browser here: the address is written to standard output.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine(url);
        }
    }

    /// <summary>
    /// Kept in a small text file under the user's config folder (XDG_CONFIG_HOME), so settings
    /// outlast a run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get
            {
                string config = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
                return Path.Combine(config, "engine-stand-in", "playerprefs.txt");
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read(FilePath).TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            string path = FilePath;
            Dictionary<string, int> prefs = Read(path);
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        private static Dictionary<string, int> Read(string path)
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, int>();
            }

            return File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Carried out at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}
