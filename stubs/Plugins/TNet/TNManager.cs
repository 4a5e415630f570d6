// Stand-in for TNet (TNet.TNManager): the game's TNet client. Its channel server runs in this process
// (GameServer) and nothing goes to the network. Requests go to the server at once; the answers are raised as
// TNManager's events from Update on a later frame, as from a server, and held back while their channel is in
// mLoadingLevel. The object is made on first use and kept across scene loads; ending it ends the server.
using System;
using System.Reflection;
using UnityEngine;

namespace TNet
{
    public class TNManager : MonoBehaviour
    {
        private static TNManager sInstance;
        private static GameClient sClient = NewClient();
        private static System.Collections.Generic.Dictionary<string, MethodInfo> sRCCs = new System.Collections.Generic.Dictionary<string, MethodInfo>();
        /// <summary>Uids of objects made while not in a channel count down from the top, apart from the server's.</summary>
        private static uint sLocalUID = uint.MaxValue;

        /// <summary>The channels whose level is loading: their packets wait.</summary>
        public List<int> mLoadingLevel = new List<int>();

        public static int lastChannelID;

        public static TNEvents.OnConnect onConnect;
        public static TNEvents.OnJoinChannel onJoinChannel;
        public static TNEvents.OnLeaveChannel onLeaveChannel;
        public static TNEvents.OnLoadLevel onLoadLevel;
        public static TNEvents.OnPlayerJoin onPlayerJoin;
        public static TNEvents.OnPlayerLeave onPlayerLeave;
        public static TNEvents.OnHostChanged onHostChanged;
        public static TNEvents.OnSetChannelData onSetChannelData;
        public static TNEvents.OnSetPlayerData onSetPlayerData;

        public static TNManager mInstance
        {
            get
            {
                if (sInstance == null)
                {
                    GameObject go = new GameObject("TNManager");
                    DontDestroyOnLoad(go);
                    sInstance = go.AddComponent<TNManager>();
                }
                return sInstance;
            }
        }

        /// <summary>The game's client; a request through it makes sure the TNManager that handles the answers exists.</summary>
        internal static GameClient client
        {
            get { return mInstance != null ? sClient : null; }
        }

        public static bool isConnected { get { return sClient.isConnected; } }
        public static bool isInChannel { get { return sClient.channel != null && !sClient.isJoining; } }
        public static bool isJoiningChannel { get { return sClient.isJoining; } }
        public static bool isHosting { get { return isInChannel && sClient.channel.host == sClient.player; } }
        public static int ping { get { return sClient.ping; } }
        public static Player player { get { return sClient.player; } }

        /// <summary>The other players in the channel.</summary>
        public static List<Player> players
        {
            get
            {
                List<Player> list = new List<Player>();
                if (isInChannel)
                    foreach (Player p in sClient.channel.players)
                        if (p != sClient.player)
                            list.Add(p);
                return list;
            }
        }

        /// <summary>Connects to the in-process server (the address names no machine here); raises onConnect.</summary>
        public static void Connect(string address)
        {
            client.Connect();
        }

        /// <summary>Creates a channel and joins it. The mode and type are kept in its data ("ChannelMode",
        /// "ChannelType"). A client is in one channel at a time, so the current one is always left; the game sets no
        /// password, and none is kept.</summary>
        public static void CreateChannel(string levelName, bool persistent, int playerLimit, string password, int channelMode, int channelType, bool leaveCurrentChannel)
        {
            client.CreateChannel(levelName, persistent, playerLimit, channelMode, channelType);
        }

        public static void JoinChannel(int channelID, string levelName, bool persistent)
        {
            client.JoinChannel(channelID, levelName, persistent);
        }

        public static void LeaveAllChannels()
        {
            client.LeaveChannel();
        }

        public static void GetChannelList(OnGetChannels callback)
        {
            client.GetChannelList(callback);
        }

        public static Channel GetChannel(int channelID)
        {
            Channel ch = sClient.channel;
            return ch != null && ch.id == channelID ? ch : null;
        }

        public static Player GetHost(int channelID)
        {
            Channel ch = GetChannel(channelID);
            return ch != null ? ch.host : null;
        }

        public static Player GetPlayer(int id)
        {
            if (id == sClient.player.id)
                return sClient.player;
            Channel ch = sClient.channel;
            return ch != null ? ch.players.Find(p => p.id == id) : null;
        }

        public static T GetChannelData<T>(string path)
        {
            Channel ch = sClient.channel;
            return ch != null ? ch.data.GetChild<T>(path) : default(T);
        }

        public static void SetChannelData(string path, object val)
        {
            client.SetChannelData(path, val);
        }

        public static T GetPlayerData<T>(string path)
        {
            return sClient.player.Get<T>(path);
        }

        public static void SetPlayerData(string path, object val)
        {
            client.SetPlayerData(path, val);
        }

        public static void SetPlayerLimit(int max)
        {
            client.SetPlayerLimit(max);
        }

        /// <summary>Has every player in the channel load the level (onLoadLevel).</summary>
        public static void LoadLevel(string levelName)
        {
            client.LoadLevel(levelName);
        }

        /// <summary>Makes an object through the [RCC] function named funcName, with the prefab at path: in a channel
        /// in every client of it (from the server), else here at once.</summary>
        public static void Instantiate(string funcName, string path, bool persistent, params object[] objs)
        {
            if (isInChannel)
                client.Instantiate(funcName, path, persistent, objs);
            else
                Create(sClient.player.id, sLocalUID--, funcName, path, objs);
        }

        private static void Create(int ownerID, uint uid, string func, string path, object[] args)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            MethodInfo rcc = FindRCC(func);
            if (prefab == null || rcc == null)
            {
                Debug.LogErrorFormat("TNManager: cannot make '{0}' through '{1}'", path, func);
                return;
            }
            // The copy takes the prefab's TNObject fields, so its scripts see the owner as they wake.
            TNObject template = prefab.GetComponent<TNObject>();
            if (template != null)
            {
                template.uid = uid;
                template.ownerID = ownerID;
            }
            object[] pars = new object[args.Length + 1];
            pars[0] = prefab;
            args.CopyTo(pars, 1);
            GameObject go = rcc.Invoke(null, pars) as GameObject;
            if (template != null)
            {
                template.uid = 0;
                template.ownerID = 0;
            }
            if (go == null)
                return;
            TNObject tno = go.GetComponent<TNObject>();
            if (tno == null)
                tno = go.AddComponent<TNObject>();
            tno.uid = uid;
            tno.ownerID = ownerID;
        }

        private static MethodInfo FindRCC(string name)
        {
            MethodInfo found;
            if (sRCCs.TryGetValue(name, out found))
                return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (Array.Exists(a.GetReferencedAssemblies(), n => n.Name == "Plugins"))
                    foreach (Type t in a.GetTypes())
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (m.Name == name && m.IsDefined(typeof(RCC), false))
                                return sRCCs[name] = m;
            return null;
        }

        private static void CallRFC(uint uid, string func, object[] args)
        {
            foreach (TNObject tno in FindObjectsOfType<TNObject>())
                if (tno.uid == uid)
                    tno.Call(func, args);
        }

        private static void DestroyObject(uint uid)
        {
            foreach (TNObject tno in FindObjectsOfType<TNObject>())
                if (tno.uid == uid)
                    Destroy(tno.gameObject);
        }

        private static GameClient NewClient()
        {
            GameClient c = new GameClient();
            c.onConnect = (success, message) => onConnect?.Invoke(success, message);
            c.onJoinChannel = (channelID, success, message) => onJoinChannel?.Invoke(channelID, success, message);
            c.onLeaveChannel = channelID => onLeaveChannel?.Invoke(channelID);
            c.onLoadLevel = (channelID, levelName) => onLoadLevel?.Invoke(channelID, levelName);
            c.onPlayerJoin = (channelID, p) => onPlayerJoin?.Invoke(channelID, p);
            c.onPlayerLeave = (channelID, p) => onPlayerLeave?.Invoke(channelID, p);
            c.onHostChanged = ch => onHostChanged?.Invoke(ch);
            c.onSetChannelData = (ch, path, node) => onSetChannelData?.Invoke(ch, path, node);
            c.onSetPlayerData = (p, path, node) => onSetPlayerData?.Invoke(p, path, node);
            c.onCreate = Create;
            c.onForwardedRFC = CallRFC;
            c.onDestroy = DestroyObject;
            return c;
        }

        private void Awake()
        {
            sInstance = this;
        }

        /// <summary>Hands each client its packets (the other clients of this process too); the game's wait while
        /// their channel's level loads.</summary>
        private void Update()
        {
            foreach (GameClient c in GameServer.instance.clients.ToArray())
                c.ProcessPackets(c == sClient ? mLoadingLevel : null);
        }

        /// <summary>The end of the client (a fresh start for the next): the server, the connection and the event
        /// slots go.</summary>
        private void OnDestroy()
        {
            if (!ReferenceEquals(sInstance, this))
                return;
            sInstance = null;
            GameServer.Stop();
            sClient = NewClient();
            lastChannelID = 0;
            onConnect = null; onJoinChannel = null; onLeaveChannel = null; onLoadLevel = null; onPlayerJoin = null;
            onPlayerLeave = null; onHostChanged = null; onSetChannelData = null; onSetPlayerData = null;
        }
    }
}
