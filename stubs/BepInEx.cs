// Stand-in for BepInEx, the mod loader, which can't be had here: only the members PuttOnly
// calls, written from those callers. The config file is read for real; nothing is written.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// The version argument is dropped here; real BepInEx keeps it as the plugin's Version.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
        }

        public string GUID { get; }
        public string Name { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new ManualLogSource(info.Name);
            Config = new ConfigFile(Path.Combine("BepInEx", "config", info.GUID + ".cfg"));
        }

        protected ManualLogSource Logger { get; }

        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string _source;

        public ManualLogSource(string source) => _source = source;

        public void LogInfo(object data) => Write("Info", data);

        public void LogError(object data) => Write("Error", data);

        public void LogDebug(object data) => Write("Debug", data);

        private void Write(string level, object data) => Console.WriteLine($"[{level}: {_source}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string _path;

        public ConfigFile(string path) => _path = path;

        /// <summary>
        /// Takes the value written under [section] as "key = value", else the default.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            // The description is ignored and every call makes a new entry; real BepInEx writes the
            // default and description into the file and gives back the entry already bound for
            // that key.
            var entry = new ConfigEntry<T> { Value = defaultValue };
            if (!File.Exists(_path))
            {
                return entry;
            }

            string current = null;
            foreach (var raw in File.ReadAllLines(_path))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }

                var equals = line.IndexOf('=');
                if (current == section && equals > 0 && line.Substring(0, equals).Trim() == key)
                {
                    entry.Value = (T)Convert.ChangeType(line.Substring(equals + 1).Trim(), typeof(T), CultureInfo.InvariantCulture);
                }
            }

            return entry;
        }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}
