// Stand-in for TNet (TNet.GameServer): TNet's channel server, run in this process. It keeps the connected
// clients (GameClient), the channels with their players, host, data and saved objects, and answers each request
// at once by posting packets to the clients concerned, which they handle on a later frame.
namespace TNet
{
    public class GameServer
    {
        private static GameServer sInstance;

        public List<GameClient> clients = new List<GameClient>();
        public List<Channel> channels = new List<Channel>();
        private int mPlayerCounter;
        private int mChannelCounter;
        private uint mObjectCounter;

        /// <summary>The running server, started on first use.</summary>
        public static GameServer instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = new GameServer();
                return sInstance;
            }
        }

        /// <summary>Ends the server: its clients are left unconnected and a new one starts on next use.</summary>
        internal static void Stop()
        {
            sInstance = null;
        }

        public void Connect(GameClient c)
        {
            if (!clients.Contains(c))
            {
                clients.Add(c);
                c.player.id = ++mPlayerCounter;
            }
            c.Post(-1, () => { c.isConnected = true; c.onConnect?.Invoke(true, null); });
        }

        /// <summary>A new channel, with the mode and type kept in its data as "ChannelMode" and "ChannelType".</summary>
        public void CreateChannel(GameClient c, string level, bool persistent, int playerLimit, int mode, int type)
        {
            Channel ch = NewChannel(level, persistent, playerLimit);
            ch.data.SetChild("ChannelMode", mode);
            ch.data.SetChild("ChannelType", type);
            Join(c, ch);
        }

        /// <summary>Joins the channel; one that does not exist is made with the given level.</summary>
        public void JoinChannel(GameClient c, int channelID, string level, bool persistent)
        {
            Channel ch = channels.Find(x => x.id == channelID);
            if (ch == null)
            {
                ch = new Channel { id = channelID, level = level, persistent = persistent, playerLimit = ushort.MaxValue };
                channels.Add(ch);
            }
            Join(c, ch);
        }

        /// <summary>A client is in one channel at a time: joining leaves the current one. The joiner gets the
        /// level to load, the channel's objects and saved RFCs, then the join result.</summary>
        private void Join(GameClient c, Channel ch)
        {
            if (ch.players.Count >= ch.playerLimit)
            {
                c.Post(ch.id, () => { c.isJoining = false; c.onJoinChannel?.Invoke(ch.id, false, "The channel is full"); });
                return;
            }
            Leave(c);
            c.channel = ch;
            ch.players.Add(c.player);
            if (ch.host == null)
                ch.host = c.player;
            foreach (GameClient o in Members(ch))
                if (o != c)
                    o.Post(ch.id, () => o.onPlayerJoin?.Invoke(ch.id, c.player));
            string level = ch.level;
            if (!string.IsNullOrEmpty(level))
                c.Post(ch.id, () => c.onLoadLevel?.Invoke(ch.id, level));
            foreach (Channel.Saved s in ch.saved)
                SendSaved(c, ch, s);
            c.Post(ch.id, () => { c.isJoining = false; c.onJoinChannel?.Invoke(ch.id, true, null); });
        }

        /// <summary>The others see the player leave; its objects are ended; the next player becomes host; a
        /// channel left empty is closed unless persistent.</summary>
        public void Leave(GameClient c)
        {
            Channel ch = c.channel;
            if (ch == null)
                return;
            c.channel = null;
            ch.players.Remove(c.player);
            c.Post(ch.id, () => c.onLeaveChannel?.Invoke(ch.id));
            foreach (Channel.Saved s in ch.saved.ToArray())
                if (s.path != null && s.ownerID == c.player.id && !s.persistent)
                    Destroy(ch, s.uid);
            foreach (GameClient o in Members(ch))
                o.Post(ch.id, () => o.onPlayerLeave?.Invoke(ch.id, c.player));
            if (ch.host == c.player)
            {
                ch.host = ch.players.Count > 0 ? ch.players[0] : null;
                foreach (GameClient o in Members(ch))
                    o.Post(ch.id, () => o.onHostChanged?.Invoke(ch));
            }
            if (ch.players.Count == 0 && !ch.persistent)
                channels.Remove(ch);
        }

        public void GetChannelList(GameClient c, OnGetChannels callback)
        {
            List<Channel.Info> list = new List<Channel.Info>();
            foreach (Channel ch in channels)
                list.Add(new Channel.Info { id = ch.id, level = ch.level, players = (ushort)ch.players.Count, limit = (ushort)System.Math.Min(ch.playerLimit, ushort.MaxValue), data = ch.data });
            c.Post(-1, () => callback(list));
        }

        public void SetChannelData(GameClient c, string path, object value)
        {
            Channel ch = c.channel;
            if (ch == null)
                return;
            DataNode node = ch.data.SetChild(path, value);
            foreach (GameClient o in Members(ch))
                o.Post(ch.id, () => o.onSetChannelData?.Invoke(ch, path, node));
        }

        /// <summary>Sets the player's data and tells the players of its channel, itself included.</summary>
        public void SetPlayerData(GameClient c, string path, object value)
        {
            DataNode node = c.player.dataNode.SetChild(path, value);
            Channel ch = c.channel;
            foreach (GameClient o in ch != null ? Members(ch) : new List<GameClient> { c })
                o.Post(ch != null ? ch.id : -1, () => o.onSetPlayerData?.Invoke(c.player, path, node));
        }

        public void SetPlayerLimit(GameClient c, int max)
        {
            if (c.channel != null)
                c.channel.playerLimit = max;
        }

        /// <summary>Sets the channel's level and has every player in it load it; the old level's objects go.</summary>
        public void LoadLevel(GameClient c, string level)
        {
            Channel ch = c.channel;
            if (ch == null)
                return;
            ch.level = level;
            ch.saved.Clear();
            foreach (GameClient o in Members(ch))
                o.Post(ch.id, () => o.onLoadLevel?.Invoke(ch.id, level));
        }

        /// <summary>A new object owned by the client, made in every client of the channel through the RCC.</summary>
        public void Instantiate(GameClient c, string func, string path, bool persistent, object[] args)
        {
            Channel ch = c.channel;
            if (ch == null)
                return;
            Channel.Saved s = new Channel.Saved { uid = ++mObjectCounter, ownerID = c.player.id, persistent = persistent, func = func, path = path, args = args };
            ch.saved.Add(s);
            foreach (GameClient o in Members(ch))
                SendSaved(o, ch, s);
        }

        /// <summary>An RFC to the other players of the channel (an "All" one has run in the sender already); a "Saved"
        /// one replaces the last of that name.</summary>
        public void Send(GameClient c, uint uid, string func, Target target, object[] args)
        {
            Channel ch = c.channel;
            if (ch == null)
                return;
            Channel.Saved s = new Channel.Saved { uid = uid, func = func, args = args };
            if (target == Target.OthersSaved)
            {
                ch.saved.RemoveAll(x => x.path == null && x.uid == uid && x.func == func);
                ch.saved.Add(s);
            }
            foreach (GameClient o in Members(ch))
                if (o != c)
                    SendSaved(o, ch, s);
        }

        public void Destroy(GameClient c, uint uid)
        {
            if (c.channel != null)
                Destroy(c.channel, uid);
        }

        private void Destroy(Channel ch, uint uid)
        {
            ch.saved.RemoveAll(x => x.uid == uid);
            foreach (GameClient o in Members(ch))
                o.Post(ch.id, () => o.onDestroy?.Invoke(uid));
        }

        private Channel NewChannel(string level, bool persistent, int playerLimit)
        {
            do
                ++mChannelCounter;
            while (channels.Exists(x => x.id == mChannelCounter));
            Channel ch = new Channel { id = mChannelCounter, level = level, persistent = persistent, playerLimit = playerLimit };
            channels.Add(ch);
            return ch;
        }

        private List<GameClient> Members(Channel ch)
        {
            List<GameClient> list = new List<GameClient>();
            foreach (GameClient o in clients)
                if (o.channel == ch)
                    list.Add(o);
            return list;
        }

        private static void SendSaved(GameClient o, Channel ch, Channel.Saved s)
        {
            if (s.path != null)
                o.Post(ch.id, () => o.onCreate?.Invoke(s.ownerID, s.uid, s.func, s.path, s.args));
            else
                o.Post(ch.id, () => o.onForwardedRFC?.Invoke(s.uid, s.func, s.args));
        }
    }
}
