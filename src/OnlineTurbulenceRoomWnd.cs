/*
 * Runs the lobby of a free-for-all room over TNet: it shows each player with a published profile
 * in one grid, marks the host and lets the host start the match. Any change to the roster, the
 * host or player data reruns InitPlayer to rebuild the grid, and a counter lets only the most
 * recent rebuild fill it. The host starts by setting the InGame channel value. Each client that
 * receives it runs a three-second countdown, after which the host starts the game.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using TNet;

public class OnlineTurbulenceRoomWnd : BaseWindow
{
    private UILabel mLabelRoomName;
    private UILabel mLabelDelay;
    private UIGrid mGrid;
    private Transform mItemControl;
    private Transform mButtonStart;
    /// <summary>
    /// Ticket counter for InitPlayer runs; only the run that still holds the latest ticket after
    /// its frame wait adds rows.
    /// </summary>
    private int mInitPlayerCount;


    private void Awake()
    {
        mLabelRoomName = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelRoomName");
        mLabelDelay = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/Panel/LabelDelay");
        mGrid = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/Grid");
        mItemControl = transform.Find("AnchorCenter/Grid/ItemControl");
        mButtonStart = transform.Find("AnchorCenter/ButtonStart");
        UnityTools.SetActive(mLabelDelay, false);
        UnityTools.SetActive(mItemControl, false);
    }

    private void Start()
    {
        InitChannel();
        // Publishes the local profile under PlayerData; AddPlayer lists only players whose
        // PlayerData is set.
        TNManager.SetPlayerData("PlayerData", GlobalScript.Serialize(Singleton<PlayerDataManager>.Instance.Data));
    }

    private void OnEnable()
    {
        TNManager.onHostChanged = ch => { StartCoroutine(InitPlayer()); };
        TNManager.onPlayerJoin = (channelID, p) => { StartCoroutine(InitPlayer()); };
        TNManager.onPlayerLeave = (channelID, p) => { StartCoroutine(InitPlayer()); };
        TNManager.onSetPlayerData = (p, path, node) => { StartCoroutine(InitPlayer()); };
        TNManager.onSetChannelData = (ch, path, node) =>
        {
            if (path == "InGame")
            {
                // An active delay label means the countdown is already running, so a repeated
                // InGame change is ignored.
                if(!mLabelDelay.gameObject.activeSelf)
                {
                    UnityTools.SetActive(mLabelDelay, true);
                    // Value runs from 1 to 0 over three seconds and the label shows ceil(3 ×
                    // value), giving 3, 2 and then 1. Only the host starts the game when the
                    // countdown ends.
                    DOVirtual.Float(1, 0, 3, value => { mLabelDelay.text = string.Format("将在 {0} 秒后开始游戏", Mathf.CeilToInt(3 * value)); })
                        .OnComplete(() =>
                        {
                            if (TNManager.isHosting)
                            {
                                NetworkManager.Instance.StartGame(EChannelType.OnlineTurbulence);
                            }
                        }).SetEase(Ease.Linear);
                }
            }
        };
    }

    private void OnDisable()
    {
        TNManager.onHostChanged = null;
        TNManager.onPlayerJoin = null;
        TNManager.onPlayerLeave = null;
        TNManager.onSetPlayerData = null;
        TNManager.onSetChannelData = null;
    }

    private void InitChannel()
    {
        switch((EChannelMode)NetworkManager.Instance.ChannelMode)
        {
            case EChannelMode.Junior:
                mLabelRoomName.text = string.Format("个人赛-初级竞技场(ID:{0})", TNManager.GetChannel(TNManager.lastChannelID).id);
                break;
            case EChannelMode.Intermediate:
                mLabelRoomName.text = string.Format("个人赛-中级竞技场(ID:{0})", TNManager.GetChannel(TNManager.lastChannelID).id);
                break;
            case EChannelMode.Advanced:
                mLabelRoomName.text = string.Format("个人赛-高级竞技场(ID:{0})", TNManager.GetChannel(TNManager.lastChannelID).id);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the whole grid on every roster or player-data change; a rebuild started before this
    /// one has filled the grid fills it instead.
    /// </summary>
    private IEnumerator InitPlayer()
    {
        // Example: two changes in one frame take tickets 1 and 2, and both clear the grid. After
        // the frame wait, run 1 sees 1 ≠ 2 and stops, so run 2 alone adds the rows and none are
        // duplicated.
        int count = ++mInitPlayerCount;
        UnityTools.SetActive(mButtonStart, TNManager.isHosting);

        foreach (var item in mGrid.GetChildList())
        {
            UnityTools.Destroy(item);
        }

        yield return new WaitForEndOfFrame();
        if (count != mInitPlayerCount)
        {
            yield break;
        }
        // The local player is added first, then each entry of TNManager.players, with no team
        // split.
        AddPlayer(TNManager.player);
        foreach (var player in TNManager.players)
        {
            AddPlayer(player);
        }

        yield return new WaitForEndOfFrame();
        mGrid.Reposition();
    }

    private void AddPlayer(TNet.Player player)
    {
        var bytes = player.Get<byte[]>("PlayerData");
        if (bytes == null)
        {
            return;
        }

        var playerData = GlobalScript.Deserialize<PlayerData>(bytes);
        Transform cell = UnityTools.AddChild(mItemControl, mGrid);
        UnityTools.SetActive(cell, true);

        var labelName = UnityTools.GetComponent<UILabel>(cell, "LabelName");
        var spriteHost = UnityTools.GetComponent<UISprite>(cell, "SpriteHost");
        var modelViewControl = UnityTools.GetComponent<ModelViewControl>(cell, "ModelViewControl");

        labelName.text = playerData.Name;
        // Only the row of the channel's current host shows the host icon.
        UnityTools.SetActive(spriteHost, TNManager.GetHost(TNManager.lastChannelID).id == player.id);
        modelViewControl.BindPlayerData(playerData);
    }

    private void OnClickButtonStart(GameObject sender)
    {
        if (TNManager.isHosting)
        {
            // There is no team or ready check here; an empty players list is the only thing that
            // blocks the start.
            if (TNManager.players.Count <= 0)
            {
                Window<MessageWnd>.Open().SetMessage("房间内最少拥有两名玩家", EMessageStyle.OK);
                return;
            }

            TNManager.SetChannelData("InGame", true);
        }
    }

    private void OnClickButtonClose(GameObject sender)
    {
        TNManager.LeaveAllChannels();
        Window<OnlineTurbulenceRoomWnd>.Close();
    }
}
