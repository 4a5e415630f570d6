/*
 * Runs the lobby of a team match room over TNet. It lists the channel's players in a red grid and
 * a blue grid, lets guests ready up or switch teams, and lets the host kick players or start the
 * match. Shared player and channel data drive everything: each change to the roster, the host or
 * any player data rebuilds both grids through InitPlayer. That rebuild also refreshes the team
 * counts and the all-ready flag that the start button checks. The host starts by setting the
 * InGame channel value, and each client that receives it runs a three-second countdown; a Kick
 * value holding a player id makes that player leave.
 */
using System.Collections;
using DG.Tweening;
using TNet;
using UnityEngine;

public class OnlineTeamRoomWnd : BaseWindow
{
    private UILabel mLabelRoomName;
    private UILabel mLabelDelay;
    private UIGrid mGridRed;
    private UIGrid mGridBlue;
    /// <summary>
    /// Hidden template row inside the blue grid; AddPlayer clones it into either grid for each
    /// listed player.
    /// </summary>
    private Transform mItemControl;
    private Transform mButtonStart;
    private UILabel mLabelReady;
    private UIButton mButtonReady;
    private UIButton mButtonUnReady;
    private UILabel mLabelChangeTeam;
    private UIButton mButtonChangeTeam;

    /// <summary>
    /// Recomputed on every InitPlayer run and read by OnClickButtonStart, so the start checks use
    /// the state of the last rebuild.
    /// </summary>
    private bool mAllReady;
    private int mBlueCount;
    private int mRedCount;

    private void Awake()
    {
        mLabelRoomName = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelRoomName");
        mLabelDelay = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/Panel/LabelDelay");
        mGridRed = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/GridRed");
        mGridBlue = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/GridBlue");
        mItemControl = transform.Find("AnchorCenter/GridBlue/ItemControl");
        mButtonStart = transform.Find("AnchorCenter/ButtonStart");
        mLabelReady = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/ButtonReady/Label");
        mButtonReady = UnityTools.GetComponent<UIButton>(transform, "AnchorCenter/ButtonReady");
        mButtonUnReady = UnityTools.GetComponent<UIButton>(transform, "AnchorCenter/ButtonUnReady");
        mLabelChangeTeam = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/ButtonChangeTeam/Label");
        mButtonChangeTeam = UnityTools.GetComponent<UIButton>(transform, "AnchorCenter/ButtonChangeTeam");
        UnityTools.SetActive(mLabelDelay, false);
        UnityTools.SetActive(mItemControl, false);
    }

    private void Start()
    {
        InitChannel();
        // Publishes the local player's serialized profile under PlayerData; AddPlayer skips any
        // player whose PlayerData is still missing, so a player appears in the grids only once
        // this value is set.
        TNManager.SetPlayerData("PlayerData", GlobalScript.Serialize(Singleton<PlayerDataManager>.Instance.Data));
    }

    private void OnEnable()
    {
        // Assigning rather than adding the handlers replaces whatever was registered on TNManager
        // before; OnDisable sets them back to null.
        TNManager.onHostChanged = ch => { StartCoroutine(InitPlayer()); };
        TNManager.onPlayerJoin = (channelID, p) => { StartCoroutine(InitPlayer()); };
        TNManager.onPlayerLeave = (channelID, p) => { StartCoroutine(InitPlayer()); };
        TNManager.onSetPlayerData = (p, path, node) => { StartCoroutine(InitPlayer()); };
        TNManager.onSetChannelData = (ch, path, node) =>
        {
            if (path == "InGame")
            {
                // An active delay label means a countdown is already running, so a repeated InGame
                // change does not start a second one.
                if (!mLabelDelay.gameObject.activeSelf)
                {
                    UnityTools.SetActive(mLabelDelay, true);
                    // Tweens value from 1 to 0 over three seconds and shows ceil(3 × value): 3 at
                    // the start, 2 once value is at or below 2/3, 1 at or below 1/3. When it ends,
                    // only the host stamps ChannelTime with the server time and starts the game.
                    DOVirtual.Float(1, 0, 3, value => { mLabelDelay.text = string.Format("将在 {0} 秒后开始游戏", Mathf.CeilToInt(3 * value)); })
                        .OnComplete(() =>
                        {
                            if (TNManager.isHosting)
                            {
                                TNManager.SetChannelData("ChannelTime", TimeHelper.ServerDateTime.ToString());
                                NetworkManager.Instance.StartGame(EChannelType.OnlineTeam);
                            }
                        }).SetEase(Ease.Linear);
                }
            }
            else if (path == "Kick")
            {
                // The Kick value holds the id of the player to remove; only the client whose own
                // id matches leaves the room and sees the notice.
                if (TNManager.GetChannelData<int>("Kick") == TNManager.player.id)
                {
                    OnClickButtonClose(gameObject);
                    Window<MessageWnd>.Open().SetMessage("你被踢出房间", EMessageStyle.OK);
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
        // Only the three listed modes set the title; any other mode leaves the label unchanged.
        // The ID shown is the id of the channel last joined.
        switch ((EChannelMode)NetworkManager.Instance.ChannelMode)
        {
            case EChannelMode.Junior:
                mLabelRoomName.text = string.Format("组队赛-初级竞技场(ID:{0})", TNManager.GetChannel(TNManager.lastChannelID).id);
                break;
            case EChannelMode.Intermediate:
                mLabelRoomName.text = string.Format("组队赛-中级竞技场(ID:{0})", TNManager.GetChannel(TNManager.lastChannelID).id);
                break;
            case EChannelMode.Advanced:
                mLabelRoomName.text = string.Format("组队赛-高级竞技场(ID:{0})", TNManager.GetChannel(TNManager.lastChannelID).id);
                break;
        }
    }

    private IEnumerator InitPlayer()
    {
        // The host gets the start button and no ready buttons; a guest sees Ready or UnReady
        // depending on its own stored Ready value.
        if (TNManager.isHosting)
        {
            UnityTools.SetActive(mButtonStart, true);
            UnityTools.SetActive(mButtonReady, false);
            UnityTools.SetActive(mButtonUnReady, false);
        }
        else
        {
            UnityTools.SetActive(mButtonStart, false);

            switch((EChannelReady)TNManager.GetPlayerData<int>("Ready"))
            {
                case EChannelReady.UnReady:
                    UnityTools.SetActive(mButtonReady, true);
                    UnityTools.SetActive(mButtonUnReady, false);
                    break;
                case EChannelReady.Ready:
                    UnityTools.SetActive(mButtonReady, false);
                    UnityTools.SetActive(mButtonUnReady, true);
                    break;
            }
        }

        // Both grids are emptied and refilled from scratch on each call rather than updated row by
        // row.
        foreach (var item in mGridRed.GetChildList())
        {
            UnityTools.Destroy(item);
        }

        foreach (var item in mGridBlue.GetChildList())
        {
            UnityTools.Destroy(item);
        }

        // The local player is listed first and is not part of the tally loop below; its team is
        // counted after the loop, and its own Ready value never clears mAllReady.
        AddPlayer(TNManager.player);

        mAllReady = true;
        mBlueCount = 0;
        mRedCount = 0;
        // Example: one guest on Blue who is ready and one on Red who is not give mBlueCount 1,
        // mRedCount 1 and mAllReady false. A player whose team is None gets no row and is counted
        // in neither team.
        foreach (var player in TNManager.players)
        {
            if(player.Get<int>("Ready") == (int)EChannelReady.UnReady)
            {
                mAllReady = false;
            }

            switch((EChannelTeam)player.Get<int>("ChannelTeam"))
            {
                case EChannelTeam.Blue:
                    ++mBlueCount;
                    break;
                case EChannelTeam.Red:
                    ++mRedCount;
                    break;
            }

            AddPlayer(player);
        }

        switch((EChannelTeam)TNManager.player.Get<int>("ChannelTeam"))
        {
            // A local player with no team joins the smaller side, with ties going to Blue: Blue 2
            // and Red 1 picks Red, while Blue 1 and Red 1 picks Blue. The new team is written to
            // player data but is not added to the counts in this pass.
            case EChannelTeam.None:
                if(mBlueCount > mRedCount)
                {
                    TNManager.SetPlayerData("ChannelTeam", (int)EChannelTeam.Red);
                }
                else
                {
                    TNManager.SetPlayerData("ChannelTeam", (int)EChannelTeam.Blue);
                }
                break;
            case EChannelTeam.Blue:
                ++mBlueCount;
                break;
            case EChannelTeam.Red:
                ++mRedCount;
                break;
        }

        // Waits for the end of the frame before laying out both grids around the rows just added.
        yield return new WaitForEndOfFrame();
        mGridRed.Reposition();
        mGridBlue.Reposition();
    }

    private void AddPlayer(TNet.Player player)
    {
        // Players that have not published PlayerData yet get no row.
        var bytes = player.Get<byte[]>("PlayerData");
        if (bytes == null)
        {
            return;
        }
        
        var playerData = GlobalScript.Deserialize<PlayerData>(bytes);
        Transform cell = null;

        // Only Blue and Red players get a row, cloned into their own team's grid; any other team
        // value returns without a row.
        switch((EChannelTeam)player.Get<int>("ChannelTeam"))
        {
            case EChannelTeam.Blue:
                cell = UnityTools.AddChild(mItemControl, mGridBlue);
                break;
            case EChannelTeam.Red:
                cell = UnityTools.AddChild(mItemControl, mGridRed);
                break;
        }

        if (cell == null)
        {
            return;
        }

        UnityTools.SetActive(cell, true);
        // The row is named after the player id; OnClickButtonKick parses this name back from the
        // kick button's parent to know whom to kick.
        cell.name = player.id.ToString();

        var labelName = UnityTools.GetComponent<UILabel>(cell, "LabelName");
        var spriteHost = UnityTools.GetComponent<UISprite>(cell, "SpriteHost");
        var spriteReady = UnityTools.GetComponent<UISprite>(cell, "SpriteReady");
        var spriteTeamBlue = UnityTools.GetComponent<UISprite>(cell, "SpriteTeamBlue");
        var spriteTeamRed = UnityTools.GetComponent<UISprite>(cell, "SpriteTeamRed");
        var buttonKick = cell.Find("ButtonKick");
        var modelViewControl = UnityTools.GetComponent<ModelViewControl>(cell, "ModelViewControl");

        labelName.text = playerData.Name;
        // The channel host shows the host icon instead of a ready mark; every other player shows
        // the ready mark only while their Ready value equals Ready.
        if(TNManager.GetHost(TNManager.lastChannelID).id == player.id)
        {
            UnityTools.SetActive(spriteHost, true);
            UnityTools.SetActive(spriteReady, false);
        }
        else
        {
            UnityTools.SetActive(spriteHost, false);
            UnityTools.SetActive(spriteReady, player.Get<int>("Ready") == (int)EChannelReady.Ready);
        }

        switch((EChannelTeam)player.Get<int>("ChannelTeam"))
        {
            case EChannelTeam.Blue:
                UnityTools.SetActive(spriteTeamBlue, true);
                UnityTools.SetActive(spriteTeamRed, false);
                break;
            case EChannelTeam.Red:
                UnityTools.SetActive(spriteTeamBlue, false);
                UnityTools.SetActive(spriteTeamRed, true);
                break;
        }

        // Kick buttons appear only when the local player is the host, and never on the host's own
        // row.
        if(TNManager.isHosting)
        {
            if(player.id == TNManager.player.id)
            {
                UnityTools.SetActive(buttonKick, false);
            }
            else
            {
                UnityTools.SetActive(buttonKick, true);
            }
        }
        else
        {
            UnityTools.SetActive(buttonKick, false);
        }

        modelViewControl.BindPlayerData(playerData);
    }

    private void OnClickButtonStart(GameObject sender)
    {
        if (TNManager.isHosting)
        {
            // An empty players list blocks the start. The team-size and ready checks that follow
            // use the values from the last InitPlayer run.
            if(TNManager.players.Count <= 0)
            {
                Window<MessageWnd>.Open().SetMessage("房间内最少拥有两名玩家", EMessageStyle.OK);
                return;
            }

            if(mBlueCount != mRedCount)
            {
                Window<MessageWnd>.Open().SetMessage("队伍人数不匹配", EMessageStyle.OK);
                return;
            }

            if(!mAllReady)
            {
                Window<MessageWnd>.Open().SetMessage("有玩家还未准备", EMessageStyle.OK);
                return;
            }

            // Setting InGame is what starts the countdown in the onSetChannelData handler
            // installed by OnEnable.
            TNManager.SetChannelData("InGame", true);
        }
    }

    private void OnClickButtonReady(GameObject sender)
    {
        if(!TNManager.isHosting)
        {
            // Only guests can mark themselves ready; the host's Ready value is never written here.
            TNManager.SetPlayerData("Ready", (int)EChannelReady.Ready);
        }
    }

    private void OnClickButtonUnReady(GameObject sender)
    {
        // Unreadying puts the Ready button on a three-second cooldown with a countdown in its
        // label. This tween uses DOTween's default ease rather than Linear, so the digits do not
        // change at even intervals.
        mButtonReady.isEnabled = false;
        DOVirtual.Float(1, 0, 3, value => { mLabelReady.text = string.Format("准备({0})", Mathf.CeilToInt(3 * value)); })
            .OnComplete(() =>
            {
                mLabelReady.text = "准备";
                mButtonReady.isEnabled = true;
            });

        if (!TNManager.isHosting)
        {
            TNManager.SetPlayerData("Ready", (int)EChannelReady.UnReady);
        }
    }

    private void OnClickButtonChangeTeam(GameObject sender)
    {
        // A ready player must unready before switching teams.
        if(TNManager.GetPlayerData<int>("Ready") == (int)EChannelReady.Ready)
        {
            Window<MessageWnd>.Open().SetMessage("准备状态无法切换队伍", EMessageStyle.OK);
            return;
        }

        // Uses the same three-second cooldown pattern as unreadying, applied to the change-team
        // button.
        mButtonChangeTeam.isEnabled = false;
        DOVirtual.Float(1, 0, 3, value => { mLabelChangeTeam.text = string.Format("切换队伍({0})", Mathf.CeilToInt(3 * value)); })
            .OnComplete(() =>
            {
                mLabelChangeTeam.text = "切换队伍";
                mButtonChangeTeam.isEnabled = true;
            });

        // Flips Blue to Red and Red to Blue; a player still at None keeps that value, though the
        // cooldown above has already started.
        switch((EChannelTeam)TNManager.GetPlayerData<int>("ChannelTeam"))
        {
            case EChannelTeam.Blue:
                TNManager.SetPlayerData("ChannelTeam", (int)EChannelTeam.Red);
                break;
            case EChannelTeam.Red:
                TNManager.SetPlayerData("ChannelTeam", (int)EChannelTeam.Blue);
                break;

        }
    }

    private void OnClickButtonKick(GameObject sender)
    {
        if(!TNManager.isHosting)
        {
            return;
        }

        // The sender is the kick button inside a row, so its parent's name is the player id set by
        // AddPlayer; a name that does not parse sends nothing.
        var id = 0;
        if(int.TryParse(sender.transform.parent.name, out id))
        {
            // The id goes out as shared channel data; each client compares it with its own id in
            // the Kick handler.
            TNManager.SetChannelData("Kick", id);
        }
    }

    private void OnClickButtonClose(GameObject sender)
    {
        // The TNet handlers are cleared first so that leaving the channel does not call back into
        // this window. The same path runs when this player is kicked.
        OnDisable();
        TNManager.LeaveAllChannels();
        Window<OnlineTeamRoomWnd>.Close();
        NetworkManager.Instance.Clear();
    }
}
