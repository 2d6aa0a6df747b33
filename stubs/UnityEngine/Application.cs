// Stand-in for Unity's UnityEngine.Application: player settings set by the host, the save folder,
// the shipped data folder, OpenURL (printed) and Quit.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string bundleIdentifier { get; set; } = "";
        public static string version { get; set; } = "";
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");

        /// <summary>Where the shipped data (Sys.sql, User.sql, Localization.csv) lies.</summary>
        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>OnApplicationQuit goes to every script, then the host's loop ends.</summary>
        public static void Quit()
        {
            if (Engine.Quitting)
            {
                return;
            }
            Engine.SendToAll("OnApplicationQuit");
            Engine.Quitting = true;
        }
    }
}
