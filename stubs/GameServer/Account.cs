// Stand-in for the game's login and game server (GameServer): one account's state, kept in memory.
using System.Collections.Generic;

public class Account
{
    /// <summary>Login name, keyed with its sdk: "default|name" or "U8|userID".</summary>
    public string Key;
    /// <summary>Password (default sdk); null for U8 accounts, which the sign-in service vouches for.</summary>
    public string Password;
    /// <summary>Token given by the last RequestLoginCmd, asked for by RequestLoginBaseAppCmd.</summary>
    public string Token;
    public PlayerData Data;
    /// <summary>Daily tasks (last_reset in seconds), the weekly bonus and the reset count.</summary>
    public TaskListData Tasks = new TaskListData { dailys = new List<TaskData>() };
    /// <summary>Rank values: turbulence and offline master counts, time-limit MVP count.</summary>
    public Dictionary<RankType, int> Ranks = new Dictionary<RankType, int>();
    /// <summary>Changes made by the request being handled, pushed after it.</summary>
    public bool AttribChanged;
    public Dictionary<int, Item> ItemChanges = new Dictionary<int, Item>();
}
