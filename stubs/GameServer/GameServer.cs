// Stand-in for the game's login and game server. It listens on 127.0.0.1, speaks the envelope NetworkModule speaks
// (a 4-byte length, then a protobuf Response carrying the command in bin and its ERequestTypes value in mtype) and
// reuses the game's protocol classes and tables. Accounts and player data live in memory, one set per instance.
// Every answer comes from the request, this state and the tables; after a change it pushes SyncPlayerAttribCmd and
// SyncBackpackItemsCmd. Errors are numbers that the client's ErrorTraslate table turns into text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf.Meta;

public class GameServer
{
    private const string AccountExists = "1";
    private const string WrongLogin = "2";
    private const string EmptyAccount = "3";
    private const string NotLoggedIn = "4";
    private const string UnknownRequest = "5";
    private const string NoGold = "6";
    private const string NoGem = "7";
    private const string NoItems = "8";
    private const string NoGoods = "9";
    private const string Owned = "10";
    private const string NoEquip = "11";
    private const string NoHero = "12";
    private const string EmptyName = "13";
    private const string NoTask = "14";
    private const string TaskUnfinished = "15";
    private const string ResetLimit = "16";
    private const string NoBonus = "17";
    private const string NoLevel = "18";

    /// <summary>LevelSetup.RewardInfo.Type: Key is a money type (1) or an item id (2).</summary>
    private const int RewardMoney = 1;
    private const int RewardItem = 2;

    /// <summary>The server's time zone (CST, UTC+8) in seconds, as TimeHelper expects.</summary>
    private const int Zone = 8 * 3600;

    private static readonly RuntimeTypeModel Model = CreateModel();

    private object mLock = new object();
    private TcpListener mListener;
    private List<Session> mSessions = new List<Session>();
    private Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();
    private Dictionary<uint, Account> mAccountsById = new Dictionary<uint, Account>();
    private uint mLastAccid = 10000;
    private System.Random mRandom = new System.Random();

    /// <summary>The port listened on (the one given, or the one picked for port 0).</summary>
    public int Port { get; private set; }

    public void Start(int port)
    {
        // Read the tables here, before any client thread asks for them.
        Singleton<ItemBaseManager>.Instance.GetAllItem();
        Singleton<ShopGoodsManager>.Instance.GetAllItem();
        Singleton<TaskBaseManager>.Instance.GetAllItem();
        Singleton<MixBaseManager>.Instance.GetAllItem();
        Singleton<LevelSetupManager>.Instance.GetAllItem();
        Singleton<UnitBaseManager>.Instance.GetAllItem();

        mListener = new TcpListener(IPAddress.Loopback, port);
        mListener.Start();
        Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
        Thread thread = new Thread(Accept);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        mListener.Stop();
        lock (mLock)
        {
            foreach (Session session in mSessions)
                session.Close();
            mSessions.Clear();
        }
    }

    private void Accept()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = mListener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return; // stopped
            }
            Session session = new Session(this, client, Model);
            lock (mLock)
                mSessions.Add(session);
            session.Start();
        }
    }

    public void Remove(Session session)
    {
        lock (mLock)
            mSessions.Remove(session);
    }

    /// <summary>
    /// Pushes a notice to every player logged in: it scrolls number times, before any other.
    /// </summary>
    public void Notice(string notice, int number)
    {
        lock (mLock)
        {
            foreach (Session session in mSessions)
            {
                if (session.Account != null)
                    Push(session, new ReceiveNoticeFromServerCmd { notice = notice, number = number });
            }
        }
    }

    /// <summary>
    /// Answers one request: the pushes its changes cause, then the reply with the request's id.
    /// </summary>
    public void Handle(Session session, Response request)
    {
        lock (mLock)
        {
            Response reply = new Response();
            reply.id = request.id;
            object result;
            try
            {
                result = Dispatch(session, (ERequestTypes)request.mtype, Parse(request));
            }
            catch (Exception e)
            {
                Console.WriteLine("request " + (ERequestTypes)request.mtype + " failed: " + e);
                result = UnknownRequest;
            }

            if (result is string)
                reply.error = (string)result;
            else if (result != null)
                Fill(reply, (ICommand)result);

            Account account = session.Account;
            if (account != null && account.AttribChanged)
                Push(session, new SyncPlayerAttribCmd { attrib = account.Data.Attrib });
            if (account != null && account.ItemChanges.Count > 0)
                Push(session, new SyncBackpackItemsCmd { changes = new Dictionary<int, Item>(account.ItemChanges) });
            if (account != null)
            {
                account.AttribChanged = false;
                account.ItemChanges.Clear();
            }
            session.Send(reply);
        }
    }

    /// <summary>
    /// The reply to one command: an ICommand, null for an empty reply, or an error number (string).
    /// A failed request changes nothing: every check comes before the first change.
    /// </summary>
    private object Dispatch(Session session, ERequestTypes type, object cmd)
    {
        switch (type)
        {
            case ERequestTypes.ERequestCreateAccountCmd:
                return CreateAccount((RequestCreateAccountCmd)cmd);
            case ERequestTypes.ERequestLoginCmd:
                return Login((RequestLoginCmd)cmd);
            case ERequestTypes.ERequestLoginBaseAppCmd:
                return LoginBaseApp(session, (RequestLoginBaseAppCmd)cmd);
        }

        Account account = session.Account;
        if (account == null)
            return NotLoggedIn;
        switch (type)
        {
            case ERequestTypes.ENotifySceneLoadFinishedCmd:
                return null;
            case ERequestTypes.ERequestUpdatePlayerNameCmd:
                return UpdatePlayerName(account, (RequestUpdatePlayerNameCmd)cmd);
            case ERequestTypes.ERequestSelectHeroCmd:
                return SelectHero(account, (RequestSelectHeroCmd)cmd);
            case ERequestTypes.ERequestRedPointInfoCmd:
                return RedPoints(account);
            case ERequestTypes.ERequestRankDataListCmd:
                return RankList(account, (RequestRankDataListCmd)cmd);
            case ERequestTypes.ERequestBuyShopItemCmd:
                return BuyShopItem(account, (RequestBuyShopItemCmd)cmd);
            case ERequestTypes.ERequestUpdateSkinItemEquipedCmd:
                return EquipSkin(account, (RequestUpdateSkinItemEquipedCmd)cmd);
            case ERequestTypes.ERequestTaskListDataCmd:
                return TaskList(account);
            case ERequestTypes.ERequestPickupTaskRewardCmd:
                return PickupTaskReward(account, (RequestPickupTaskRewardCmd)cmd);
            case ERequestTypes.ERequestResetDailyTaskCmd:
                return ResetDailyTask(account, (RequestResetDailyTaskCmd)cmd);
            case ERequestTypes.ERequestBattleFinishedCmd:
                return BattleFinished(account, (RequestBattleFinishedCmd)cmd);
        }
        return UnknownRequest;
    }

    #region login

    private object CreateAccount(RequestCreateAccountCmd cmd)
    {
        if (string.IsNullOrEmpty(cmd.account) || string.IsNullOrEmpty(cmd.token))
            return EmptyAccount;
        string key = cmd.sdk + "|" + cmd.account;
        if (mAccounts.ContainsKey(key))
            return AccountExists;
        NewAccount(key, cmd.token);
        return null;
    }

    /// <summary>
    /// "default|channel": the account's password is checked. "U8|channel": the sign-in service has checked the
    /// user already, so the user id is taken as it comes (and gets an account on its first login).
    /// </summary>
    private object Login(RequestLoginCmd cmd)
    {
        string sdk = cmd.sdk == null ? "" : cmd.sdk.Split('|')[0];
        string key = sdk + "|" + cmd.account;
        Account account;
        mAccounts.TryGetValue(key, out account);
        if (sdk == "U8")
        {
            if (string.IsNullOrEmpty(cmd.account))
                return WrongLogin;
            if (account == null)
                account = NewAccount(key, null);
        }
        else if (account == null || account.Password != cmd.token)
        {
            return WrongLogin;
        }

        account.Token = Guid.NewGuid().ToString("N");
        LoginReply reply = new LoginReply();
        reply.accid = account.Data.Accid;
        reply.token = account.Token;
        reply.server_time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        reply.server_zone = Zone;
        return reply;
    }

    private object LoginBaseApp(Session session, RequestLoginBaseAppCmd cmd)
    {
        Account account;
        if (!mAccountsById.TryGetValue(cmd.accid, out account) || account.Token == null || account.Token != cmd.token)
            return WrongLogin;
        session.Account = account;
        return account.Data;
    }

    /// <summary>
    /// A new player: the class's own defaults (hero 1000, an empty backpack), the starting gold and gem of MixBase,
    /// and no name yet (the client picks one from RandomName when it sees none).
    /// </summary>
    private Account NewAccount(string key, string password)
    {
        Account account = new Account();
        account.Key = key;
        account.Password = password;
        account.Data = new PlayerData();
        account.Data.Accid = ++mLastAccid;
        MixBase mix = Singleton<MixBaseManager>.Instance.GetAllItem()[0];
        account.Data.Attrib.Gold = mix.Initialmoney.Gold;
        account.Data.Attrib.Gem = mix.Initialmoney.Gem;
        mAccounts[key] = account;
        mAccountsById[account.Data.Accid] = account;
        return account;
    }

    #endregion

    #region lobby

    private object UpdatePlayerName(Account account, RequestUpdatePlayerNameCmd cmd)
    {
        if (string.IsNullOrWhiteSpace(cmd.name))
            return EmptyName;
        account.Data.Name = cmd.name;
        return null;
    }

    private object SelectHero(Account account, RequestSelectHeroCmd cmd)
    {
        if (Singleton<UnitBaseManager>.Instance.GetItem(cmd.hero_id) == null)
            return NoHero;
        account.Data.SelectHero = cmd.hero_id;
        return null;
    }

    /// <summary>
    /// RP_Task: a finished task waits to be claimed, or the weekly bonus can be claimed.
    /// </summary>
    private object RedPoints(Account account)
    {
        RefreshTasks(account);
        RedPointInfo info = new RedPointInfo();
        if (account.Tasks.dailys.Exists(x => x.state == TaskState.TS_Finished) || BonusReady(account))
            info.mask |= 1UL << (int)RedPoint.RP_Task;
        return info;
    }

    /// <summary>
    /// One page (from 0) of the players with a value in that ranking, highest first; self_rank is the asker's
    /// place in the whole ranking (0 when not in it).
    /// </summary>
    private object RankList(Account account, RequestRankDataListCmd cmd)
    {
        List<Account> ranked = mAccountsById.Values
            .Where(x => RankValue(x, cmd.type) > 0)
            .OrderByDescending(x => RankValue(x, cmd.type)).ThenBy(x => x.Data.Accid)
            .ToList();
        int perPage = cmd.per_page > 0 ? cmd.per_page : 10;
        RankItemDataList list = new RankItemDataList();
        list.total_page = Math.Max(1, (ranked.Count + perPage - 1) / perPage);
        list.page = Math.Min(Math.Max(cmd.page, 0), list.total_page - 1);
        list.self_rank = ranked.IndexOf(account) + 1;
        list.page_data = new RankItemList();
        list.page_data.type = cmd.type;
        list.page_data.List = ranked.Skip(list.page * perPage).Take(perPage)
            .Select(x => new RankItemData { key = x.Data.Accid, name = x.Data.Name, value = RankValue(x, cmd.type) })
            .ToList();
        return list;
    }

    private static int RankValue(Account account, RankType type)
    {
        int value;
        account.Ranks.TryGetValue(type, out value);
        return value;
    }

    /// <summary>
    /// Buys (Price) or builds from fragments (Expend) count times the goods' items. Equipment is owned once.
    /// </summary>
    private object BuyShopItem(Account account, RequestBuyShopItemCmd cmd)
    {
        ShopGoods goods = Singleton<ShopGoodsManager>.Instance.GetItem(cmd.shop_id, cmd.shop_item);
        ItemBase itemBase = goods == null ? null : Singleton<ItemBaseManager>.Instance.GetItem(goods.ItemId);
        if (itemBase == null || cmd.count <= 0 || (goods.Expend == null && goods.Price == null))
            return NoGoods;
        int number = checked(Math.Max(goods.Itemnum, 1) * cmd.count);
        Package backPack = account.Data.Packages.BackPack;
        if (itemBase.MainType == (int)ItemMainType.IMT_Equip && (cmd.count > 1 || backPack.FindItemWithBase(itemBase.ID) != null))
            return Owned;

        if (goods.Expend != null)
        {
            int need = checked(goods.Expend.ItemNum * cmd.count);
            if (backPack.FindItemCountWithBase(goods.Expend.ItemId) < need)
                return NoItems;
            RemoveItems(account, goods.Expend.ItemId, need);
        }
        else
        {
            string error = Pay(account, goods.Price.MoneyType, checked(goods.Price.MoneyNum * cmd.count));
            if (error != null)
                return error;
        }
        AddItem(account, goods.ItemId, number);
        return null;
    }

    /// <summary>
    /// skin_id is the backpack key of an equipment item. Equipping takes off what is worn in the same slot.
    /// </summary>
    private object EquipSkin(Account account, RequestUpdateSkinItemEquipedCmd cmd)
    {
        Package backPack = account.Data.Packages.BackPack;
        Item item = backPack.FindItem(cmd.skin_id);
        ItemBase itemBase = item == null ? null : Singleton<ItemBaseManager>.Instance.GetItem(item.BaseID);
        if (itemBase == null || itemBase.MainType != (int)ItemMainType.IMT_Equip)
            return NoEquip;

        if (cmd.equiped)
        {
            foreach (Item worn in backPack.Items.Values)
            {
                ItemBase wornBase = Singleton<ItemBaseManager>.Instance.GetItem(worn.BaseID);
                if (worn != item && worn.Attrib.Equiped != 0 && wornBase != null && wornBase.MainType == itemBase.MainType && wornBase.SubType == itemBase.SubType)
                {
                    worn.Attrib.Equiped = 0;
                    account.ItemChanges[worn.Key] = worn;
                }
            }
        }
        item.Attrib.Equiped = cmd.equiped ? 1 : 0;
        account.ItemChanges[item.Key] = item;
        return null;
    }

    #endregion

    #region tasks

    private object TaskList(Account account)
    {
        RefreshTasks(account);
        return account.Tasks;
    }

    /// <summary>
    /// id 0 claims the weekly bonus (ActiveTask.Gem once ActiveTask.FinCount tasks are claimed); any other id claims
    /// a finished daily task's rewards.
    /// </summary>
    private object PickupTaskReward(Account account, RequestPickupTaskRewardCmd cmd)
    {
        RefreshTasks(account);
        if (cmd.id == 0)
        {
            if (!BonusReady(account))
                return NoBonus;
            AddMoney(account, (int)EMoneyType.EM_Gem, Singleton<MixBaseManager>.Instance.GetAllItem()[0].ActiveTask.Gem);
            account.Tasks.IsPickupReward = true;
            return null;
        }

        TaskData data = account.Tasks.dailys.Find(x => x.id == cmd.id);
        TaskBase task = Singleton<TaskBaseManager>.Instance.GetItem(cmd.id);
        if (data == null || task == null || data.state == TaskState.TS_Received)
            return NoTask;
        if (data.state != TaskState.TS_Finished)
            return TaskUnfinished;
        if (task.RewardMoney != null)
        {
            foreach (ItemBase.MoneyCost money in task.RewardMoney)
                AddMoney(account, money.MoneyType, money.MoneyNum);
        }
        if (task.RewardItem != null)
        {
            foreach (ItemBase.ItemCost item in task.RewardItem)
                AddItem(account, item.ItemId, item.ItemNum);
        }
        data.state = TaskState.TS_Received;
        data.fin_num++;
        account.Tasks.FinTaskNum++;
        return null;
    }

    /// <summary>
    /// Swaps a daily task that is not claimed for another one (the same one anew when no other is left):
    /// TaskConfig.Free resets a day are free, then each costs TaskRstCost, up to TaskConfig.Total.
    /// </summary>
    private object ResetDailyTask(Account account, RequestResetDailyTaskCmd cmd)
    {
        RefreshTasks(account);
        MixBase mix = Singleton<MixBaseManager>.Instance.GetAllItem()[0];
        int index = account.Tasks.dailys.FindIndex(x => x.id == cmd.id && x.state != TaskState.TS_Received);
        if (index < 0)
            return NoTask;
        if (account.Tasks.TaskRstCount >= mix.TaskConfig.Total)
            return ResetLimit;
        if (account.Tasks.TaskRstCount >= mix.TaskConfig.Free)
        {
            string error = Pay(account, mix.TaskRstCost.MoneyType, mix.TaskRstCost.MoneyNum);
            if (error != null)
                return error;
        }

        List<TaskBase> others = DailyTasks().Where(x => !account.Tasks.dailys.Exists(y => y.id == x.ID)).ToList();
        TaskData data = new TaskData();
        data.id = others.Count > 0 ? others[mRandom.Next(others.Count)].ID : cmd.id;
        account.Tasks.dailys[index] = data;
        account.Tasks.TaskRstCount++;
        return data;
    }

    /// <summary>
    /// A new day (UTC+8) deals TaskConfig.GotNum daily tasks at random and clears the resets; a new week (from
    /// Monday) also clears the claimed count and the bonus.
    /// </summary>
    private void RefreshTasks(Account account)
    {
        TaskListData tasks = account.Tasks;
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        long day = (now + Zone) / 86400;
        long lastDay = tasks.last_reset == 0 ? -1 : (tasks.last_reset + Zone) / 86400;
        if (day == lastDay)
            return;
        // 1970-01-01 was a Thursday: day + 3 counts weeks from Monday.
        if (lastDay < 0 || (day + 3) / 7 != (lastDay + 3) / 7)
        {
            tasks.FinTaskNum = 0;
            tasks.IsPickupReward = false;
        }
        tasks.last_reset = now;
        tasks.TaskRstCount = 0;
        tasks.dailys = DailyTasks().OrderBy(x => mRandom.Next())
            .Take(Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskConfig.GotNum)
            .Select(x => new TaskData { id = x.ID })
            .ToList();
        tasks.GotTaskNum = tasks.dailys.Count;
    }

    private static IEnumerable<TaskBase> DailyTasks()
    {
        return Singleton<TaskBaseManager>.Instance.GetAllItem().Where(x => x.Type == (int)TaskType.TT_Daily);
    }

    private static bool BonusReady(Account account)
    {
        return !account.Tasks.IsPickupReward
            && account.Tasks.FinTaskNum >= Singleton<MixBaseManager>.Instance.GetAllItem()[0].ActiveTask.FinCount;
    }

    #endregion

    #region battle

    /// <summary>
    /// Grants the level's rewards (finish; first place; team win, best, loss, worst), counts the battle towards the
    /// rankings and the daily tasks, and adds the kills to the player's total.
    /// </summary>
    private object BattleFinished(Account account, RequestBattleFinishedCmd cmd)
    {
        LevelSetup level = Singleton<LevelSetupManager>.Instance.GetItem(cmd.level_id);
        if (level == null)
            return NoLevel;

        RewardResult result = new RewardResult();
        result.moneys = new Dictionary<EMoneyType, int>();
        result.items = new Dictionary<int, int>();
        Grant(account, result, level.FinishReward, 1);
        if (cmd.rank == 1)
            Grant(account, result, level.FirstReward, 1);
        if (cmd.is_win)
        {
            Grant(account, result, level.TeamVictoryReward, 1);
            if (cmd.is_best)
                Grant(account, result, level.TeamBestReward, 1);
        }
        else
        {
            Grant(account, result, level.TeamLoseReward, 1);
            if (cmd.is_worst)
                Grant(account, result, level.TeamWorstPenalty, -1);
        }

        account.Data.TotalKill += cmd.kill;
        RankType rank = RankType.RT_None;
        if (level.Type == (int)ESceneType.OnlineTurbulence && cmd.is_master != 0)
            rank = RankType.RT_Luandou;
        else if (level.Type == (int)ESceneType.OfflinePractice && cmd.is_master != 0)
            rank = RankType.RT_Lixian;
        else if (level.Type == (int)ESceneType.OnlineTimeLimit && cmd.rank == 1)
            rank = RankType.RT_Xianshi;
        if (rank != RankType.RT_None)
            account.Ranks[rank] = RankValue(account, rank) + 1;

        RefreshTasks(account);
        foreach (TaskData data in account.Tasks.dailys)
        {
            TaskBase task = Singleton<TaskBaseManager>.Instance.GetItem(data.id);
            if (task == null || data.state != TaskState.TS_None || (task.Param1 != 0 && task.Param1 != level.Type))
                continue;
            if (task.Condition == (int)TaskConditionType.TCT_Battle)
                data.value++;
            else if (task.Condition == (int)TaskConditionType.TCT_Kill)
                data.value += cmd.kill;
            if (data.value >= task.Param2)
            {
                data.value = task.Param2;
                data.state = TaskState.TS_Finished;
            }
        }
        return result;
    }

    /// <summary>
    /// Each reward gives an amount between Min and Max (taken away when sign is -1) and is added to the result.
    /// </summary>
    private void Grant(Account account, RewardResult result, LevelSetup.RewardInfo[] rewards, int sign)
    {
        if (rewards == null)
            return;
        foreach (LevelSetup.RewardInfo reward in rewards)
        {
            int amount = sign * mRandom.Next(reward.Min, Math.Max(reward.Min, reward.Max) + 1);
            if (reward.Type == RewardMoney)
            {
                amount = AddMoney(account, reward.Key, amount);
                int total;
                result.moneys.TryGetValue((EMoneyType)reward.Key, out total);
                result.moneys[(EMoneyType)reward.Key] = total + amount;
            }
            else if (reward.Type == RewardItem && amount > 0)
            {
                AddItem(account, reward.Key, amount);
                int total;
                result.items.TryGetValue(reward.Key, out total);
                result.items[reward.Key] = total + amount;
            }
        }
    }

    #endregion

    #region money and items

    /// <summary>
    /// Takes the price, or gives the error when the player has too little.
    /// </summary>
    private static string Pay(Account account, int moneyType, int amount)
    {
        if (Money(account, moneyType) < amount)
            return moneyType == (int)EMoneyType.EM_Gold ? NoGold : moneyType == (int)EMoneyType.EM_Gem ? NoGem : NoItems;
        AddMoney(account, moneyType, -amount);
        return null;
    }

    private static int Money(Account account, int moneyType)
    {
        UserAttrib attrib = account.Data.Attrib;
        if (moneyType == (int)EMoneyType.EM_Gold)
            return attrib.Gold;
        if (moneyType == (int)EMoneyType.EM_Gem)
            return attrib.Gem;
        return 0;
    }

    /// <summary>
    /// Adds gold or gem (never below 0); returns the amount really added.
    /// </summary>
    private static int AddMoney(Account account, int moneyType, int amount)
    {
        UserAttrib attrib = account.Data.Attrib;
        amount = Math.Max(amount, -Money(account, moneyType));
        if (moneyType == (int)EMoneyType.EM_Gold)
            attrib.Gold = attrib.Gold + amount;
        else if (moneyType == (int)EMoneyType.EM_Gem)
            attrib.Gem = attrib.Gem + amount;
        else
            return 0;
        account.AttribChanged |= amount != 0;
        return amount;
    }

    /// <summary>
    /// Items other than equipment stack on the slot that holds them; equipment gets a slot of its own.
    /// A new slot's key is the backpack's next id_seq (from 1).
    /// </summary>
    private static void AddItem(Account account, int baseId, int number)
    {
        ItemBase itemBase = Singleton<ItemBaseManager>.Instance.GetItem(baseId);
        if (itemBase == null)
            return;
        Packages packages = account.Data.Packages;
        Item item = itemBase.MainType == (int)ItemMainType.IMT_Equip ? null : packages.BackPack.FindItemWithBase(baseId);
        if (item == null)
        {
            item = new Item();
            item.Key = ++packages.id_seq;
            item.BaseID = baseId;
            packages.BackPack.Items[item.Key] = item;
        }
        item.Number += number;
        account.ItemChanges[item.Key] = item;
    }

    /// <summary>
    /// Takes number items of a kind; an emptied slot is removed (a null change).
    /// </summary>
    private static void RemoveItems(Account account, int baseId, int number)
    {
        Package backPack = account.Data.Packages.BackPack;
        foreach (Item item in backPack.FindItemsWithBase(baseId))
        {
            int taken = Math.Min(number, item.Number);
            item.Number -= taken;
            number -= taken;
            if (item.Number > 0)
            {
                account.ItemChanges[item.Key] = item;
            }
            else
            {
                backPack.Items.Remove(item.Key);
                account.ItemChanges[item.Key] = null;
            }
            if (number == 0)
                break;
        }
    }

    #endregion

    #region wire

    /// <summary>
    /// The game's protocol classes; commands that have only constructors with parameters are read without a
    /// constructor (so RequestRankDataListCmd.per_page, left off the wire at its default 10, reads as 0).
    /// </summary>
    private static RuntimeTypeModel CreateModel()
    {
        RuntimeTypeModel model = RuntimeTypeModel.Create();
        foreach (Type type in typeof(RequestCmd).Assembly.GetTypes())
        {
            if (typeof(RequestCmd).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) == null)
                model.Add(type, true).UseConstructor = false;
        }
        return model;
    }

    private static object Parse(Response request)
    {
        string name = ((ERequestTypes)request.mtype).ToString().Substring(1);
        Type type = typeof(RequestCmd).Assembly.GetType(name);
        using (MemoryStream ms = new MemoryStream(request.bin ?? new byte[0]))
            return Model.Deserialize(ms, null, type);
    }

    private static void Fill(Response response, ICommand cmd)
    {
        response.mtype = (int)Enum.Parse(typeof(ERequestTypes), "E" + cmd.GetType().Name);
        using (MemoryStream ms = new MemoryStream())
        {
            Model.Serialize(ms, cmd);
            response.bin = ms.ToArray();
        }
    }

    private static void Push(Session session, ICommand cmd)
    {
        Response push = new Response();
        Fill(push, cmd);
        session.Send(push);
    }

    #endregion
}
