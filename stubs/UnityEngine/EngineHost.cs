// Engine stand-in only (no such type in the engine): what the host program and the tests call to run the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string assetsRoot_, persistentDataPath_;

        // the folder holding Resources/ (found by walking up to a folder with "assets/Resources" unless set)
        public static string AssetsRoot
        {
            get { return assetsRoot_ ?? (assetsRoot_ = FindAssets()); }
            set { assetsRoot_ = value; }
        }

        // folder for Application.persistentDataPath and the PlayerPrefs file
        public static string PersistentDataPath
        {
            get { return persistentDataPath_ ?? (persistentDataPath_ = Path.Combine(Directory.GetCurrentDirectory(), "run")); }
            set { persistentDataPath_ = value; PlayerPrefs.Reset(); }
        }

        public static void RunFrame(float deltaTime) { Engine.RunFrame(deltaTime); }

        public static void Reset() { Engine.Reset(); }

        // what a keyboard and a touch screen would send: read by Input during the next frame
        public static void PressKey(KeyCode key) { Input.PressKey(key); }

        public static void Tap(float x, float y) { Input.Tap(new Vector3(x, y, 0f)); }

        public static IEnumerable<GameObject> Roots { get { return Engine.Roots; } }

        static string FindAssets()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "assets", "Resources")))
                        return Path.Combine(d.FullName, "assets");
            return Path.Combine(Directory.GetCurrentDirectory(), "assets");
        }
    }
}
