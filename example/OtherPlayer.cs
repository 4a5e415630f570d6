// Another player in the game's TNet channel, as a second game would be: a TNet client of the stand-in server that
// joins the game's channel, sets its ready state and team, starts the room as its host, leaves when it is kicked or
// told to, spawns its hero and sends the RFCs that its hero's LocalPlayer would (its name on spawn, a hit on the game's
// hero, a kill credited to it), and keeps what reaches it: levels to load, players leaving and the RFCs to the heroes'
// copies on its side. Shared by the example (the "join" and "other" lines) and the tests.
using System;
using System.Linq;
using TNet;

public class OtherPlayer
{
    public readonly GameClient Client = new GameClient();
    public readonly PlayerData Data;
    /// <summary>What it got, one line each: the levels to load ("LoadLevel 4001"), the RFCs to the heroes' copies
    /// here ("Bob's hero RPCHurt NORMAL 35 1"), the players who left, a kick.</summary>
    public readonly System.Collections.Generic.List<string> Received = new System.Collections.Generic.List<string>();
    /// <summary>Each received line as it comes (the example prints it).</summary>
    public Action<string> Log;

    private uint mHero;
    private uint mTarget;
    private System.Collections.Generic.Dictionary<uint, string> mNames = new System.Collections.Generic.Dictionary<uint, string>();

    /// <summary>Joins the game's current channel as a player with this name and hero 1000.</summary>
    public OtherPlayer(string name)
    {
        Data = new PlayerData { Name = name, SelectHero = 1000 };
        Client.onCreate = (ownerID, uid, func, path, args) =>
        {
            if (ownerID != Client.player.id)
                mTarget = uid;
            else if (mHero != uid)
            {
                // its LocalPlayer's Start
                mHero = uid;
                mNames[uid] = Data.Name;
                Client.Send(uid, "RPCPlayerData", Target.OthersSaved, new object[] { GlobalScript.ToHexString(GlobalScript.Serialize(Data)) });
            }
        };
        Client.onForwardedRFC = (uid, func, args) =>
        {
            // a hero is known by the name its RPCPlayerData gave
            if (func == "RPCPlayerData")
                mNames[uid] = Text(func, args[0]);
            string name;
            if (mNames.TryGetValue(uid, out name))
                Got(name + "'s hero " + func + " " + string.Join(" ", args.Select(arg => Text(func, arg))));
        };
        // its room window, open once it is in, shows it to the others, and closes when it is kicked
        Client.onJoinChannel = (channelID, success, message) => Client.SetPlayerData("PlayerData", GlobalScript.Serialize(Data));
        Client.onSetChannelData = (ch, path, node) =>
        {
            if (path == "Kick" && ch.data.GetChild<int>("Kick") == Client.player.id)
            {
                Client.LeaveChannel();
                Got("你被踢出房间");
            }
        };
        Client.onLoadLevel = (channelID, level) => Got("LoadLevel " + level);
        Client.onPlayerLeave = (channelID, p) => Got("player " + p.id + " left");
        Client.Connect();
        Client.JoinChannel(TNManager.lastChannelID, null, false);
    }

    /// <summary>An example line's words after "other": ready, unready, team Red|Blue, start, leave, spawn,
    /// hit N, dies.</summary>
    public void Run(string[] words)
    {
        switch (words[0])
        {
            case "ready":
            case "unready":
                Client.SetPlayerData("Ready", words[0] == "ready" ? (int)EChannelReady.Ready : (int)EChannelReady.UnReady);
                break;
            case "team":
                Client.SetPlayerData("ChannelTeam", (int)Enum.Parse(typeof(EChannelTeam), words[1], true));
                break;
            case "start":
                // its room window's start, as the room's host
                Client.SetChannelData("InGame", true);
                break;
            case "leave":
                Client.LeaveChannel();
                break;
            case "spawn":
                // its BaseLevel.InstantiateOnlinePlayer
                Client.Instantiate("RCCInstantiatePlayer", "Hero/" + Data.SelectHero, false, new object[0]);
                break;
            case "hit":
                // its hero hurts the game's hero (Player.Hurt on its side)
                Client.Send(mTarget, "RPCHurt", Target.Others, new object[] { ECombatResult.NORMAL, int.Parse(words[1]), Client.player.id });
                break;
            case "dies":
                // its hero died of the game hero's hits (its LocalPlayer.OnDead credits the attacker)
                Client.Send(mTarget, "RPCKiller", Target.Others, new object[] { Data.SelectHero, 1, Data.Name });
                break;
            default:
                throw new ArgumentException("other " + words[0]);
        }
    }

    private void Got(string line)
    {
        Received.Add(line);
        if (Log != null)
            Log("[" + Data.Name + "] " + line);
    }

    /// <summary>An RFC argument as text; the payloads by what they hold.</summary>
    private static string Text(string func, object arg)
    {
        switch (func)
        {
            case "RPCKillerTip":
                KillerData killer = GlobalScript.Deserialize<KillerData>((byte[])arg);
                return killer.AttackerName + ">" + killer.DeadName;
            case "RPCPlayerData":
                return GlobalScript.Deserialize<PlayerData>(GlobalScript.ToHexBytes((string)arg)).Name;
            case "RPCSkillPackage":
                return "skills " + string.Join(",", GlobalScript.Deserialize<SkillPackage>(GlobalScript.ToHexBytes((string)arg)).Items.Keys);
            default:
                return Convert.ToString(arg);
        }
    }
}
