// Stand-in for TNet (TNet.GameClient): one client's connection to the in-process channel server (GameServer).
// TNManager holds the game's own; the example and the tests make more of them for the other players in a
// channel. Requests go to the server at once; the server's packets wait in the client and are handled, in order,
// by ProcessPackets (TNManager.Update) on a later frame, raising this client's events.
using System;
using UnityEngine;

namespace TNet
{
    public class GameClient
    {
        public Player player = new Player();
        /// <summary>The channel the server has this client in.</summary>
        public Channel channel;
        public bool isConnected;
        public bool isJoining;
        /// <summary>Milliseconds between the server's sending and the handling of the last packet.</summary>
        public int ping;

        public TNEvents.OnConnect onConnect;
        public TNEvents.OnJoinChannel onJoinChannel;
        public TNEvents.OnLeaveChannel onLeaveChannel;
        public TNEvents.OnLoadLevel onLoadLevel;
        public TNEvents.OnPlayerJoin onPlayerJoin;
        public TNEvents.OnPlayerLeave onPlayerLeave;
        public TNEvents.OnHostChanged onHostChanged;
        public TNEvents.OnSetChannelData onSetChannelData;
        public TNEvents.OnSetPlayerData onSetPlayerData;
        /// <summary>Make an object: owner id, uid, RCC name, prefab path, RCC arguments.</summary>
        public Action<int, uint, string, string, object[]> onCreate;
        /// <summary>Call an RFC: object uid, RFC name, arguments.</summary>
        public Action<uint, string, object[]> onForwardedRFC;
        public Action<uint> onDestroy;

        private GameServer mServer;
        private System.Collections.Generic.Queue<(int channelID, int frame, float time, Action handle)> mIn = new System.Collections.Generic.Queue<(int, int, float, Action)>();

        public void Connect()
        {
            mServer = GameServer.instance;
            mServer.Connect(this);
        }

        /// <summary>Creates a channel and joins it (leaving the current one).</summary>
        public void CreateChannel(string level, bool persistent, int playerLimit, int mode, int type)
        {
            if (mServer == null)
                return;
            isJoining = true;
            mServer.CreateChannel(this, level, persistent, playerLimit, mode, type);
        }

        public void JoinChannel(int channelID, string level, bool persistent)
        {
            if (mServer == null)
                return;
            isJoining = true;
            mServer.JoinChannel(this, channelID, level, persistent);
        }

        public void LeaveChannel()
        {
            if (mServer != null)
                mServer.Leave(this);
        }

        public void GetChannelList(OnGetChannels callback)
        {
            if (mServer != null)
                mServer.GetChannelList(this, callback);
        }

        public void SetChannelData(string path, object value)
        {
            if (mServer != null)
                mServer.SetChannelData(this, path, value);
        }

        /// <summary>Sets the player's data; once connected the server also tells the channel.</summary>
        public void SetPlayerData(string path, object value)
        {
            if (mServer != null)
                mServer.SetPlayerData(this, path, value);
            else
                player.dataNode.SetChild(path, value);
        }

        public void SetPlayerLimit(int max)
        {
            if (mServer != null)
                mServer.SetPlayerLimit(this, max);
        }

        public void LoadLevel(string level)
        {
            if (mServer != null)
                mServer.LoadLevel(this, level);
        }

        public void Instantiate(string func, string path, bool persistent, object[] args)
        {
            if (mServer != null)
                mServer.Instantiate(this, func, path, persistent, args);
        }

        public void Send(uint uid, string func, Target target, object[] args)
        {
            if (mServer != null)
                mServer.Send(this, uid, func, target, args);
        }

        public void Destroy(uint uid)
        {
            if (mServer != null)
                mServer.Destroy(this, uid);
        }

        /// <summary>Called by the server: a packet for this client, about the channel (-1: none).</summary>
        internal void Post(int channelID, Action handle)
        {
            mIn.Enqueue((channelID, Time.frameCount, Time.realtimeSinceStartup, handle));
        }

        /// <summary>Handles, in order, the packets sent before this frame, stopping at one about a channel in
        /// held (a level being loaded there).</summary>
        public void ProcessPackets(List<int> held)
        {
            while (mIn.Count > 0)
            {
                var p = mIn.Peek();
                if (p.frame >= Time.frameCount || (held != null && held.Contains(p.channelID)))
                    break;
                mIn.Dequeue();
                ping = (int)((Time.realtimeSinceStartup - p.time) * 1000f);
                p.handle();
            }
        }
    }
}
