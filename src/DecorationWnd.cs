/*
 * Shows the player's selected hero and equipped skin before a match, lets the player switch hero
 * through a server request, and can start a match through a static callback. A caller assigns
 * Handler before opening this window. Init reads Handler to decide whether the start button is
 * visible, and OnDestroy sets it back to null. Init runs from Start, from each OnWindowReset and
 * after a successful hero change. Each time, it rebuilds the hero markers, the skin panel and the
 * model view from PlayerDataManager.
 */
using UnityEngine;

public class DecorationWnd : BaseWindow
{
    /// <summary>
    /// Action run by the start button, for example a join of a random channel assigned by
    /// InGameMainWnd. While it is null, Init hides the start button.
    /// </summary>
    public static System.Action Handler;


    private UILabel mLabelSkinName;
    private UILabel mLabelSkinDesc;
    private UISprite mSpriteSkinIcon;
    private Transform mGrid;
    private Transform mSkin;
    private Transform mNoSkin;
    private UIButton mButtonStart;
    private ModelViewControl mModelViewControl;


    public override bool ResourcesWnd { get { return true; } }


    /// <summary>
    /// SkinWnd receives this method as its callback when opened from here, so the skin panel can be
    /// redrawn after that window is done.
    /// </summary>
    public override void OnWindowReset()
    {
        base.OnWindowReset();

        Init();
    }


    private void Awake()
    {
        mLabelSkinName = UnityTools.GetComponent<UILabel>(transform, "AnchorLeft/Skin/LabelSkinName");
        mLabelSkinDesc = UnityTools.GetComponent<UILabel>(transform, "AnchorLeft/Skin/LabelSkinDesc");
        mSpriteSkinIcon = UnityTools.GetComponent<UISprite>(transform, "AnchorLeft/Skin/SpriteSkinIcon");
        mGrid = transform.Find("AnchorRight/Grid");
        mSkin = transform.Find("AnchorLeft/Skin");
        mNoSkin = transform.Find("AnchorLeft/NoSkin");
        mButtonStart = UnityTools.GetComponent<UIButton>(transform, "AnchorBottom/ButtonStart");
        mModelViewControl = UnityTools.GetComponent<ModelViewControl>(transform, "AnchorBottom/ModelViewControl");
    }
    

    private void Start()
    {
        Init();
    }


    private void OnDestroy()
    {
        Handler = null;
    }

    public void Init()
    {
        // Each grid child is named with a hero id. Only the child whose name parses to the current
        // SelectHero shows its select marker. int.Parse throws on a child whose name is not a
        // number.
        for (int i = 0; i < mGrid.childCount; i++)
        {
            UISprite sprite = UnityTools.GetComponent<UISprite>(mGrid.GetChild(i), "SpriteSelect");
            UnityTools.SetActive(sprite, int.Parse(mGrid.GetChild(i).name) == Singleton<PlayerDataManager>.Instance.Data.SelectHero);
        }

        // Only the item equipped in the skin sub-type decides which panel shows. With no such
        // item, or no ItemBase, the no-skin panel is shown instead.
        Item item = Singleton<PlayerDataManager>.Instance.BackPack.FindEquipItemWithSub((int)ItemSubType.IST_Skin);

        if (item != null && item.ItemBase != null)
        {
            UnityTools.SetActive(mSkin, true);
            UnityTools.SetActive(mNoSkin, false);
            mLabelSkinName.text = item.ItemBase.Name;
            // The description stores line breaks as a backslash followed by n, and they are turned
            // into real newlines for the label.
            mLabelSkinDesc.text = item.ItemBase.Desc.Replace("\\n", "\n");

            // A positive ActiveSkill is treated as a buff id, and that buff's icon is shown. A
            // value of 0 or less hides the icon.
            if (item.ItemBase.ActiveSkill > 0)
            {
                UnityTools.SetActive(mSpriteSkinIcon, true);
                BuffBase buff = Singleton<BuffBaseManager>.Instance.GetItem(item.ItemBase.ActiveSkill);
                mSpriteSkinIcon.spriteName = buff.Icon;
            }
            else
            {
                UnityTools.SetActive(mSpriteSkinIcon, false);
            }

            UnityTools.SetActive(mSpriteSkinIcon, item.ItemBase.ActiveSkill > 0);
        }
        else
        {
            UnityTools.SetActive(mSkin, false);
            UnityTools.SetActive(mNoSkin, true);
        }

        UnityTools.SetActive(mButtonStart, Handler != null);


        // The model view is unbound and then bound again on every Init, so it reflects the current
        // player data, such as a newly selected hero.
        mModelViewControl.UnBind();
        mModelViewControl.BindPlayerData(Singleton<PlayerDataManager>.Instance.Data);
    }


    private void OnClickButtonRole(GameObject sender)
    {
        int role = 0;

        // Role buttons are named by hero id. A non-numeric name is ignored, and choosing the hero
        // that is already selected sends no request.
        if (int.TryParse(sender.name, out role))
        {
            if (role == Singleton<PlayerDataManager>.Instance.Data.SelectHero)
            {
                return;
            }

            GlobalScript.ShowLoadingStart();

            Request(new RequestSelectHeroCmd(role), delegate(string err, Response response)
            {
                GlobalScript.ShowLoadingEnd();

                if (!string.IsNullOrEmpty(err))
                {
                    Window<ErrorWnd>.Open().SetMessage(err);
                }
                else
                {
                    // SelectHero changes locally only after the server accepts the request. Init
                    // then moves the marker and rebinds the model.
                    Singleton<PlayerDataManager>.Instance.Data.SelectHero = role;
                    Init();
                }
            });
        }
    }

    private void OnClickButtonSkin(GameObject sender)
    {
        // This window is hidden rather than closed. OnWindowReset goes to SkinWnd as its callback,
        // so the view here is rebuilt from current data.
        Window<DecorationWnd>.Hide();
        Window<SkinWnd>.Open(OnWindowReset);
    }

    private void OnClickButtonStart(GameObject sender)
    {
        if (Handler != null)
        {
            Handler();
        }
    }

    private void OnClickButtonClose(GameObject sender)
    {
        Window<DecorationWnd>.Close();
    }
}
