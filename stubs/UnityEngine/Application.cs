// Stand-in for the Unity engine (UnityEngine.Application): the game's folders, and Quit, which stops the frame loop.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The src folder: found upwards from the program's folder.</summary>
        public static string dataPath = FindDataPath();
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
        public static string temporaryCachePath = Path.Combine(Path.GetTempPath(), "game-cache");

        /// <summary>src/StreamingAssets, or the folder of another build's streaming assets.</summary>
        public static string streamingAssetsPath = Path.Combine(dataPath, "StreamingAssets");

        /// <summary>Asks the frame loop to stop (OnApplicationQuit goes to the scripts at the end of the frame).</summary>
        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }

        private static string FindDataPath()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string src = Path.Combine(dir.FullName, "src");
                if (Directory.Exists(Path.Combine(src, "Resources")))
                    return src;
            }
            return AppContext.BaseDirectory;
        }
    }
}
