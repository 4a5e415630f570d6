/*
 * Loads SDK settings from config.properties under streaming assets into SDKConstants, then sets up
 * the SDK callback and analytics. ClientVersion reads the loaded version string afterward.
 */
using UnityEngine;
using System.IO;
using SDK.Config;

public class SDKHelper
{
    public static void Init()
    {
        ConfigProperty config = new ConfigProperty();
        string pathOfPersist = config.getPath(ConfigEnum.PERSISTENT_DATA_PATH, "config.properties");
        string pathOfStream = config.getPath(ConfigEnum.STREAM_ASSETS_PATH, "config.properties");
        Debug.Log("Config:" + pathOfStream);
        config.load(pathOfStream);

        string channel = config.getField("Channel");
        string addSDK = config.getField("AddSDK");
        string version = config.getField("Version");
        // The persistent-data copy of the file is only checked for existence; when it is present,
        // the version comes from TestVersion, or "1.0.1" if that is empty.
        if (File.Exists(pathOfPersist))
        {
            string testVersion = config.getField("TestVersion");
            version = (!string.IsNullOrEmpty(testVersion) ? testVersion : "1.0.1");
        }

        string url = config.getField("U8Url");
        string key = config.getField("U8SecretKey");

        SDKConstants.Channel = string.IsNullOrEmpty(channel) ? "Main" : channel;
        // A missing AddSDK reads as false.
        SDKConstants.AddSDK = addSDK.Equals("true");
        SDKConstants.Version = version;
        SDKConstants.U8Url = url;
        SDKConstants.U8Secret = key;
        SDKConstants.Loaded = true;

        Debug.Log(string.Format("Channel:{0}, Version:{1}, AddSDK:{2}", SDKConstants.Channel, SDKConstants.Version, addSDK));

        U8SDKCallback.InitCallback();
        // Runs after SDKConstants.Channel is set, because OnStart passes that channel.
        GameAnalyticsHelper.OnStart();
    }

    public static bool Sdked { get { return SDKConstants.AddSDK; } }

    public static int ClientVersion
    {
        get
        {
            if (!SDKConstants.Loaded)
                return 1;

            string[] vs = SDKConstants.Version.Split('.');
            // Takes the last dot-separated part: "1.0.1" gives 1; before Init the result is 1.
            return int.Parse(vs[vs.Length - 1]);
        }
    }
}
