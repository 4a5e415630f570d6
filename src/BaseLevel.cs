/*
 * Base for scene controllers, forwarding Unity's Awake, Start, Update and OnDestroy to virtual
 * OnAwake, OnStart, OnUpdate and OnExit, with Awake recording the latest instance in Instance. An
 * offline timer counts frame time only between OnLoadingFinished and OnWin or OnLose. When in a
 * network channel, LevelTime instead derives elapsed seconds from channel data. Helpers spawn the
 * selected hero, AI opponents, or a networked hero through the RCCInstantiatePlayer creation call.
 */
using System;
using UnityEngine;
using TNet;
using System.Collections;
using System.Collections.Generic;

public class BaseLevel : MonoBehaviour
{
    public static BaseLevel Instance { get; private set; }

    private float mLevelTime;
    private bool mUpdateLevelTime;
    public bool UpdateLevelTime { get { return mUpdateLevelTime; } }

    public float LevelTime
    {
        get
        {
            if (TNet.TNManager.isInChannel)
            {
                string dateStr = TNet.TNManager.GetChannelData<string>("ChannelTime");
                long startTicks = 0;
                if (long.TryParse(dateStr, out startTicks))
                {
                    // ChannelTime holds a start tick count; being 25,000,000 ticks past it gives
                    // 2.5 seconds. A missing or unparsable value yields 0.
                    return (float)(TimeHelper.ServerDateTime - startTicks) / TimeSpan.TicksPerSecond;
                }

                return 0;
            }
            else
            {
                return mLevelTime;
            }
        }
    }

    /// <summary>
    /// 进入场景完成
    /// </summary>
    public virtual void OnLoadingFinished()
    {
        // Overrides must call base, or the offline timer never starts; the same holds for OnWin
        // and OnLose stopping it.
        mUpdateLevelTime = true;
    }

    public virtual void OnAwake() { }
    public virtual void OnStart() { }
    public virtual void OnUpdate() { }
    public virtual void OnExit() { }

    public virtual void OnWin()
    {
        mUpdateLevelTime = false;
    }

    public virtual void OnLose()
    {
        mUpdateLevelTime = false;
    }

    private void Awake()
    {
        Instance = this;
        OnAwake();
    }

    private void Start()
    {
        OnStart();
    }

    private void Update()
    {
        if (mUpdateLevelTime)
        {
            // This feeds only the offline timer; LevelTime ignores it while in a channel.
            mLevelTime += Time.deltaTime;
        }
        OnUpdate();
    }

    private void OnDestroy()
    {
        OnExit();
    }

    /// <summary>
    /// 添加玩家
    /// </summary>
    public virtual void AddPlayer(Unit unit)
    {
    }

    public virtual void OnDead(Unit unit)
    {
    }

    public IEnumerator InstantiateOnlinePlayer()
    {
        UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(Singleton<PlayerDataManager>.Instance.Data.SelectHero);
        if (unitBase == null)
        {
            Debug.LogErrorFormat("BaseLevel: 找不到表格数据UnitBase[{0}]", Singleton<PlayerDataManager>.Instance.Data.SelectHero);
            yield break;
        }

        // Spawning is held back until TNManager is no longer joining a channel.
        while (TNet.TNManager.isJoiningChannel)
        {
            yield return null;
        }

        TNet.TNManager.Instantiate("RCCInstantiatePlayer", unitBase.Prefab, false);
    }

    /// <summary>
    /// 实例化玩家，包括客户端假玩家
    /// </summary>
    public void InstantiateOfflinePlayer(int id, bool ai)
    {
        UnitBase unitBase = Singleton<UnitBaseManager>.Instance.GetItem(id);
        if (unitBase == null)
        {
            Debug.LogErrorFormat("BaseLevel: 找不到表格数据UnitBase[{0}]", id);
            return;
        }

        // AI heroes use the prefab path with "_AI" appended, so Hero becomes Hero_AI.
        TNet.TNManager.Instantiate("RCCInstantiatePlayer", unitBase.Prefab + (!ai ? string.Empty : "_AI"), false);
    }

    /// <summary>
    /// 实例化AI玩家
    /// </summary>
    public IEnumerator InstantiateAIPlayer()
    {
        yield return new WaitForSeconds(2f);
        // Spawns PlayerCount - 1 AI heroes: with 4, three appear at about 3, 4 and 5 seconds. Ids
        // run from 1000 to 1005 because Random.Range with ints excludes its upper bound.
        for (int i = 0; i < SceneHelper.CurrentScene.PlayerCount - 1; i++)
        {
            yield return new WaitForSeconds(1f);
            InstantiateOfflinePlayer(1000 + UnityEngine.Random.Range(0, 6), true);
        }
    }

    /// <summary>
    /// 网络玩家实例化
    /// </summary>
    [RCC]
    static GameObject RCCInstantiatePlayer(GameObject prefab)
    {
        // Creation handler matched by the name passed to TNManager.Instantiate above; it creates
        // the given prefab through TNet's UnityTools.
        return TNet.UnityTools.Instantiate(prefab);
    }
}
