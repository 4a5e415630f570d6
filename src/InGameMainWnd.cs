/*
 * The main lobby. It shows the player's name, gold, gems and portrait, lets the player step
 * through three channel modes, and leads into matches and other windows. The current mode is kept
 * in NetworkManager.Instance.ChannelMode. Init reads it and redraws the mode panels, the arrow
 * buttons, the background sheet widths and the lock overlay, which appears when total kills are
 * below the mode's KillerLimit. mLocked, set by Init, makes the five match and room handlers
 * return early; rank, skin, task, settings and user info ignore it. Name changes go to the server
 * first and are stored locally only on success. Windows opened with OnWindowReset get it as a
 * callback that refreshes the task red point.
 */
using UnityEngine;
using System;

public class InGameMainWnd : BaseWindow
{
    private UILabel mLabelLock;
    private UILabel mLabelGold;
    private UILabel mLabelGem;
    private UIInput mInputName;
    private Transform mButtonLeftMode;
    private Transform mButtonRightMode;
    private Transform mButtonUserInfo;
    private Transform mChannelModeJunior;
    private Transform mChannelModeIntermediate;
    private Transform mChannelModeAdvanced;
    private Transform mLock;
    private UISprite mSheetBG01;
    private UISprite mSheetBG02;
    private UISprite mSheetBG03;
    private UISprite mUserHead;
    /// <summary>
    /// True while the current mode asks for more total kills than the player has. Only Init sets
    /// it, and only when a RandomScene exists for the mode.
    /// </summary>
    private bool mLocked;


    /// <summary>
    /// Width of the outer background for each mode. SwitchSheet makes the two inner sheets 30 and
    /// 60 narrower than this.
    /// </summary>
    private readonly int JuniorSheetWidth = 725;
    private readonly int IntermediateWidth = 970;
    private readonly int AdvancedWidth = 1120;



    /// <summary>
    /// Refreshes only the task red point. Name, mode and currency are left as they are.
    /// </summary>
    public override void OnWindowReset()
    {
        base.OnWindowReset();

        InitRedPoint();
    }

    /// <summary>
    /// Gold and gems come from the cached UserAttrib, and the portrait comes from the selected
    /// hero. Init also calls this at its end, so every redraw updates them.
    /// </summary>
    public override void OnWindowResources()
    {
        base.OnWindowResources();

        UserAttrib userAttrib = Singleton<PlayerDataManager>.Instance.UserAttrib;
        mLabelGold.text = userAttrib.Gold.ToString();
        mLabelGem.text = userAttrib.Gem.ToString();
        UpdateHead();
    }

    private void Awake()
    {
        mLabelLock = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/Lock/LabelLock");
        mLabelGold = UnityTools.GetComponent<UILabel>(transform, "AnchorTopLeft/ButtonGold/LabelGold");
        mLabelGem = UnityTools.GetComponent<UILabel>(transform, "AnchorTopLeft/ButtonGem/LabelGem");
        mInputName = UnityTools.GetComponent<UIInput>(transform, "AnchorBottom/InputName");
        mButtonLeftMode = transform.Find("AnchorCenter/ButtonLeftMode");
        mButtonRightMode = transform.Find("AnchorCenter/ButtonRightMode");
        mButtonUserInfo = transform.Find("AnchorTopLeft/ButtonUserInfo");
        mChannelModeJunior = transform.Find("AnchorCenter/ChannelModeJunior");
        mChannelModeIntermediate = transform.Find("AnchorCenter/ChannelModeIntermediate");
        mChannelModeAdvanced = transform.Find("AnchorCenter/ChannelModeAdvanced");
        mLock = transform.Find("AnchorCenter/Lock");
        mSheetBG01 = UnityTools.GetComponent<UISprite>(transform, "AnchorCenter/SheetBG01");
        mSheetBG02 = UnityTools.GetComponent<UISprite>(transform, "AnchorCenter/SheetBG01/SheetBG02");
        mSheetBG03 = UnityTools.GetComponent<UISprite>(transform, "AnchorCenter/SheetBG01/SheetBG03");
        mUserHead = UnityTools.GetComponent<UISprite>(transform, "AnchorTopLeft/ButtonUserInfo/Background");
        // All three mode panels start hidden. Init then shows only the panel for the current mode.
        UnityTools.SetActive(mChannelModeJunior, false);
        UnityTools.SetActive(mChannelModeIntermediate, false);
        UnityTools.SetActive(mChannelModeAdvanced, false);
    }


    void Start()
    {
        // The announcement coroutine runs on this window's component, so it lives only as long as
        // this window's GameObject stays active.
        StartCoroutine(AnnounceWnd.OnUpdate());

        // A player without a name gets a random one sent to the server. Init runs right away with
        // the empty name and runs again once the request succeeds.
        if (string.IsNullOrEmpty(Singleton<PlayerDataManager>.Instance.Data.Name))
        {
            OnClickButtonRandomName(gameObject);
        }

        Init();

        InitRedPoint();

        // Submitting an empty name puts the current name back and shows a prompt. Otherwise the
        // typed name is sent. If the server returns an error, the input keeps the rejected text
        // until the next Init overwrites it.
        EventDelegate.Add(mInputName.onSubmit, delegate() {
            if (string.IsNullOrEmpty(mInputName.value))
            {
                mInputName.value = Singleton<PlayerDataManager>.Instance.Data.Name;
                Window<MessageWnd>.Open().SetMessage("请输入正确的名称", EMessageStyle.OK);
            }
            else
            {
                GlobalScript.ShowLoadingStart();

                Request(new RequestUpdatePlayerNameCmd(mInputName.value), delegate(string err, Response response)
                {
                    GlobalScript.ShowLoadingEnd();

                    if (!string.IsNullOrEmpty(err))
                    {
                        Window<ErrorWnd>.Open().SetMessage(err);
                    }
                    else
                    {
                        Singleton<PlayerDataManager>.Instance.Data.Name = mInputName.value;
                        Init();
                    }
                });
            }
        });
    }
    


    private void Init()
    {
        mInputName.value = Singleton<PlayerDataManager>.Instance.Data.Name;
        // ChannelMode is stored as an int. A value outside the three enum members leaves every
        // panel and arrow as it was.
        EChannelMode mode = (EChannelMode)NetworkManager.Instance.ChannelMode;

        switch (mode)
        {
            case EChannelMode.Junior:
                // Arrow visibility for each mode: Junior shows only the right arrow, Intermediate
                // shows both, and Advanced shows neither.
                UnityTools.SetActive(mButtonLeftMode, false);
                UnityTools.SetActive(mButtonRightMode, true);
                UnityTools.SetActive(mChannelModeJunior, true);
                UnityTools.SetActive(mChannelModeIntermediate, false);
                UnityTools.SetActive(mChannelModeAdvanced, false);
                break;
            case EChannelMode.Intermediate:
                UnityTools.SetActive(mButtonLeftMode, true);
                UnityTools.SetActive(mButtonRightMode, true);
                UnityTools.SetActive(mChannelModeJunior, false);
                UnityTools.SetActive(mChannelModeIntermediate, true);
                UnityTools.SetActive(mChannelModeAdvanced, false);
                break;
            case EChannelMode.Advanced:
                UnityTools.SetActive(mButtonLeftMode, false);
                UnityTools.SetActive(mButtonRightMode, false);
                UnityTools.SetActive(mChannelModeJunior, false);
                UnityTools.SetActive(mChannelModeIntermediate, false);
                UnityTools.SetActive(mChannelModeAdvanced, true);
                break;
        }

        // The kill requirement comes from the RandomScene whose key is the mode value. If none is
        // found, mLocked, the overlay and the tint keep whatever the previous Init set.
        RandomScene scene = Singleton<RandomSceneManager>.Instance.GetItem(NetworkManager.Instance.ChannelMode);

        if(scene !=null )
        {
            // For example, with TotalKill 40 and KillerLimit 100, the mode is locked and the label
            // shows "40/100". With 100 kills or more, it unlocks.
            if (Singleton<PlayerDataManager>.Instance.Data.TotalKill < scene.KillerLimit)
            {
                mLocked = true;
                UnityTools.SetActive(mLock, true);
                mLabelLock.text = string.Format("总击杀数达到 {0}/{1}", Singleton<PlayerDataManager>.Instance.Data.TotalKill, scene.KillerLimit);
                SwitchLock((EChannelMode)NetworkManager.Instance.ChannelMode, true);
            }
            else
            {
                mLocked = false;
                UnityTools.SetActive(mLock, false);
                SwitchLock((EChannelMode)NetworkManager.Instance.ChannelMode, false);
            }
        }

        // The sheet widths follow the mode even when it is locked.
        SwitchSheet((EChannelMode)NetworkManager.Instance.ChannelMode);
        
        OnWindowResources();
    }

    private void InitPlayTween(Transform target)
    {
        // Restarts every UITweener under the panel from the beginning. The arrow handlers use this
        // when a mode becomes current.
        UITweener[] tweeners = target.GetComponentsInChildren<UITweener>();

        foreach (UITweener tweener in tweeners)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }

    private void InitRedPoint()
    {
        // Red-point errors are ignored, and the task marker keeps its previous visibility.
        Request<RedPointInfo>(new RequestRedPointInfoCmd(), delegate(string err, RedPointInfo response)
        {
            if (!string.IsNullOrEmpty(err))
            {
                return;
            }

            UnityTools.SetActive(transform.Find("AnchorRight/ButtonTask/SpriteTaskRedPoint"), response.CheckRedPoint(RedPoint.RP_Task));
        });
    }

    private void SwitchLock(EChannelMode mode, bool locked)
    {
        switch (mode)
        {
            case EChannelMode.Junior:
                UITexture textureJunior = UnityTools.GetComponent<UITexture>(mChannelModeJunior, "Texture");
                // A locked mode gets the tint (0,1,1), so the red channel is removed. An unlocked
                // mode gets white (1,1,1), which shows the texture unchanged. The panel's own Lock
                // child is toggled to match.
                textureJunior.color = new Color(locked ? 0 : 1, 1, 1, 1);
                UnityTools.SetActive(mChannelModeJunior.Find("Lock"), locked);
                break;
            case EChannelMode.Intermediate:
                UITexture textureIntermediate = UnityTools.GetComponent<UITexture>(mChannelModeIntermediate, "Texture");
                textureIntermediate.color = new Color(locked ? 0 : 1, 1, 1, 1);
                UnityTools.SetActive(mChannelModeIntermediate.Find("Lock"), locked);
                break;
            case EChannelMode.Advanced:
                UITexture textureAdvanced = UnityTools.GetComponent<UITexture>(mChannelModeAdvanced, "Texture");
                textureAdvanced.color = new Color(locked ? 0 : 1, 1, 1, 1);
                UnityTools.SetActive(mChannelModeAdvanced.Find("Lock"), locked);
                break;
        }
    }

    private void SwitchSheet(EChannelMode mode)
    {
        switch (mode)
        {
            case EChannelMode.Junior:
                // For Junior, the widths come out as 725, 695 and 665.
                mSheetBG01.width = JuniorSheetWidth;
                mSheetBG02.width = JuniorSheetWidth - 30;
                mSheetBG03.width = JuniorSheetWidth - 60;
                break;
            case EChannelMode.Intermediate:
                mSheetBG01.width = IntermediateWidth;
                mSheetBG02.width = IntermediateWidth - 30;
                mSheetBG03.width = IntermediateWidth - 60;
                break;
            case EChannelMode.Advanced:
                mSheetBG01.width = AdvancedWidth;
                mSheetBG02.width = AdvancedWidth - 30;
                mSheetBG03.width = AdvancedWidth - 60;
                break;
        }
    }
    //更新头像
    private void UpdateHead()
    {
        // The portrait sprite name is the fixed prefix joined to the RoleName from the
        // PlayerAttrib entry looked up with the selected hero and 1. The button's normal sprite is
        // set to the same name, so its idle state shows the portrait.
        int selectHero = Singleton<PlayerDataManager>.Instance.Data.SelectHero;
        var attrib = Singleton<PlayerAttribManager>.Instance.GetItem(selectHero, 1);
        string icon = "头像-" + attrib.RoleName;
        mUserHead.spriteName = icon;
        mButtonUserInfo.GetComponent<UIButton>().normalSprite = icon;
    }

    private void OnClickButtonRandomName(GameObject sender)
    {
        // Random.Range with int bounds excludes the upper bound, so the index always lies between
        // 0 and Length - 1.
        RandomName item = Singleton<RandomNameManager>.Instance.GetAllItem()[UnityEngine.Random.Range(0, Singleton<RandomNameManager>.Instance.GetAllItem().Length)];
        string name = item.Name;

        GlobalScript.ShowLoadingStart();

        Request(new RequestUpdatePlayerNameCmd(name), delegate(string err, Response response)
        {
            GlobalScript.ShowLoadingEnd();

            if (!string.IsNullOrEmpty(err))
            {
                Window<ErrorWnd>.Open().SetMessage(err);
            }
            else
            {
                // The local name changes only after the server accepts it. Init then copies it
                // into the input field.
                Singleton<PlayerDataManager>.Instance.Data.Name = name;
                Init();
            }
        });
    }

    private void OnClickButtonLeftMode(GameObject sender)
    {
        // The left arrow steps from Advanced to Intermediate to Junior. At Junior nothing changes,
        // but Init still redraws.
        switch ((EChannelMode)NetworkManager.Instance.ChannelMode)
        {
            case EChannelMode.Junior:
                break;
            case EChannelMode.Intermediate:
                NetworkManager.Instance.ChannelMode = (int)EChannelMode.Junior;
                InitPlayTween(mChannelModeJunior);
                break;
            case EChannelMode.Advanced:
                NetworkManager.Instance.ChannelMode = (int)EChannelMode.Intermediate;
                InitPlayTween(mChannelModeIntermediate);
                break;
        }

        Init();
    }


    private void OnClickButtonRightMode(GameObject sender)
    {
        // The right arrow steps from Junior to Intermediate to Advanced. At Advanced nothing
        // changes, but Init still redraws.
        switch ((EChannelMode)NetworkManager.Instance.ChannelMode)
        {
            case EChannelMode.Junior:
                NetworkManager.Instance.ChannelMode = (int)EChannelMode.Intermediate;
                InitPlayTween(mChannelModeIntermediate);
                break;
            case EChannelMode.Intermediate:
                NetworkManager.Instance.ChannelMode = (int)EChannelMode.Advanced;
                InitPlayTween(mChannelModeAdvanced);
                break;
            case EChannelMode.Advanced:
                break;
        }

        Init();
    }


    private void OnClickButtonOfflinePractice(GameObject sender)
    {
        if(mLocked)
        {
            return;
        }

        // Each match mode hides the lobby, assigns to DecorationWnd.Handler a call that joins a
        // random channel of that type, and opens DecorationWnd. The join happens only when that
        // window's start button runs Handler.
        Window<InGameMainWnd>.Hide();
        DecorationWnd.Handler = delegate()
        {
            NetworkManager.Instance.JoinRandomChannel(EChannelType.OfflinePractice);
        };
        Window<DecorationWnd>.Open(OnWindowReset);
    }


    private void OnClickButtonOnlineTimeLimit(GameObject sender)
    {
        if (mLocked)
        {
            return;
        }

        Window<InGameMainWnd>.Hide();
        DecorationWnd.Handler = delegate()
        {
            NetworkManager.Instance.JoinRandomChannel(EChannelType.OnlineTimeLimit);
        };
        Window<DecorationWnd>.Open(OnWindowReset);
    }


    private void OnClickButtonOnlineTurbulence(GameObject sender)
    {
        if (mLocked)
        {
            return;
        }

        Window<InGameMainWnd>.Hide();
        DecorationWnd.Handler = delegate()
        {
            NetworkManager.Instance.JoinRandomChannel(EChannelType.OnlineTurbulence);
        };
        Window<DecorationWnd>.Open(OnWindowReset);
    }


    private void OnClickButtonCreateRoom(GameObject sender)
    {
        if (mLocked)
        {
            return;
        }

        // Room creation opens on top of the lobby without hiding it or passing a callback.
        Window<CreateRoomWnd>.Open();
    }


    private void OnClickButtonSearchTeamRoom(GameObject sender)
    {
        if (mLocked)
        {
            return;
        }

        // The team room window opens only from the callback, after NetworkManager has found a team
        // channel.
        NetworkManager.Instance.JoinRandomTeamChannel(delegate()
        {
            Window<OnlineTeamRoomWnd>.Open();
        });
    }
    

    private void OnClickButtonRank(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        // The lobby is hidden, and OnWindowReset goes to the rank window as its callback.
        Window<RankWnd>.Open(OnWindowReset);
    }

    //皮肤按钮
    private void OnClickButtonSkin(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        Window<SkinWnd>.Open(OnWindowReset);
    }

    private void OnClickButtonTask(GameObject sender)
    {
        // The task window opens without hiding the lobby. OnWindowReset goes to it as its callback
        // so the task red point can be refreshed.
        Window<TaskWnd>.Open(OnWindowReset);
    }


    private void OnClickButtonGameSetting(GameObject sender)
    {
        Window<GameSettingWnd>.Open();
    }

    private void OnClickButtonUserInfo(GameObject sender)
    {
        Window<InGameMainWnd>.Hide();
        // DecorationWnd opens without Handler being assigned here, so its start button is visible
        // only if Handler is already non-null.
        Window<DecorationWnd>.Open(OnWindowReset);
    }
}
