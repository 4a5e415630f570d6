/*
 * Shows the shop goods of the selected shop type as skin rows, each with a skin face and a skill
 * face, and lets the player equip, unequip, buy or composite them. Init restarts the RebuildList
 * coroutine, which clears the grid and refills it from ShopGoodsManager. It picks each row's
 * button from the player's backpack and from the goods' Expend and Price. Every row stores its
 * ShopGoods as user data on the row object, and the button handlers read it from the button's
 * grandparent. Equip and unequip update the backpack item locally after a successful request and
 * then call Init, so the list shows the new state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkinWnd : BaseWindow {
    private Transform mScrollView;
    private UIGrid mGrid;
    private Transform mItemControl;
    public override bool ResourcesWnd { get { return true; } }
    /// <summary>
    /// Passed as an int to ShopGoodsManager.ForEach to pick which goods are listed. After the
    /// initial Gem, only the three tab handlers change it.
    /// </summary>
    private EShopType mShopType = EShopType.Gem; 
    private Coroutine mRebuildRoutine;
    //UnityMethods
    private void Awake() {
        mScrollView = transform.Find("AnchorCenter/Scroll View");
        mGrid = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/Scroll View/Grid");
        mItemControl = transform.Find("AnchorCenter/Scroll View/Grid/ItemControl");
        UnityTools.SetActive(mItemControl, false);
    }

    /// <summary>
    /// Start runs after Awake, so the grid and template are already found when the first rebuild
    /// starts. The scroll view is then sprung toward (30, -8, 0).
    /// </summary>
    private void Start () {
        Init();
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(30f, -8f, 0), 8f);
    }

    /// <summary>
    /// A rebuild still pending stops, so only the last one fills the list.
    /// </summary>
    public void Init() {
        if (mRebuildRoutine != null) {
            StopCoroutine(mRebuildRoutine);
        }
        mRebuildRoutine = StartCoroutine(RebuildList());
    }

    private IEnumerator RebuildList() {
        // Existing rows are removed before the end-of-frame wait. The grid is repositioned only
        // after a second wait, once the new rows exist.
        foreach (Transform t in mGrid.GetChildList()) {
            UnityTools.Destroy(t);
        }
        yield return new WaitForEndOfFrame();
        Singleton<ShopGoodsManager>.Instance.ForEach((int)mShopType, delegate (ShopGoods shopGoods) {
            // Goods whose ItemId has no ItemBase get no row, and the callback returns true, as it
            // does on the normal path.
            ItemBase itemBase = Singleton<ItemBaseManager>.Instance.GetItem(shopGoods.ItemId);
            if (itemBase == null) {
                return true;
            }
            Transform child = UnityTools.AddChild(mItemControl, mGrid);
            UnityTools.SetActive(child, true);
            // Every button handler reads back the ShopGoods attached here, so the row object must
            // stay the grandparent of the buttons.
            UnityTools.SetUserData(child, shopGoods);
            UILabel labelSkinName = UnityTools.GetComponent<UILabel>(child, "Skin/LabelSkinName");
            UILabel labelSkillName = UnityTools.GetComponent<UILabel>(child, "Skill/LabelSkillName");
            UILabel labelSkillDesc = UnityTools.GetComponent<UILabel>(child, "Skill/LabelSkillDesc");
            UISprite spriteFragment = UnityTools.GetComponent<UISprite>(child, "Skin/SpriteFragment");
            UISprite spriteIcon = UnityTools.GetComponent<UISprite>(child, "Skill/SpriteIcon");
            UITexture textureIcon = UnityTools.GetComponent<UITexture>(child, "Skin/TextureIcon");
            Transform buttonUnEquip = child.Find("Skin/ButtonUnEquip");
            Transform buttonEquip = child.Find("Skin/ButtonEquip");
            Transform buttonBuy = child.Find("Skin/ButtonBuy");
            Transform buttonComposite = child.Find("Skin/ButtonComposite");
            labelSkinName.text = itemBase.Name;
            // The skin name and the skill name both show the item name.
            labelSkillName.text = itemBase.Name;
            // Desc holds a literal backslash followed by n. The verbatim pattern turns each such
            // pair into a real line break, so text stored as A\nB shows on two lines.
            labelSkillDesc.text = itemBase.Desc.Replace(@"\n","\n");
            textureIcon.mainTexture = Resources.Load<Texture>(itemBase.Icon);
            // The fragment marker shows only for IMT_Special items, and those items always take
            // the not-owned branch below.
            UnityTools.SetActive(spriteFragment, itemBase.MainType == (int)ItemMainType.IMT_Special);
            // A positive ActiveSkill is looked up as a buff id to get the skill icon. If no
            // BuffBase is found, the icon stays visible with the template's sprite.
            if (itemBase.ActiveSkill >0) {
                UnityTools.SetActive(spriteIcon, true);
                BuffBase buffBase = Singleton<BuffBaseManager>.Instance.GetItem(itemBase.ActiveSkill);
                if (buffBase != null) {
                    spriteIcon.spriteName = buffBase.Icon;
                }
            } else {
                UnityTools.SetActive(spriteIcon, false);
            }
            Item item = Singleton<PlayerDataManager>.Instance.BackPack.FindItemWithBase(itemBase.ID);
            // When the item is not owned or is special, composite takes priority over buy if both
            // Expend and Price are set. When the item is owned and not special, the row shows
            // unequip if PlayerEquiped is set, and equip otherwise. If neither Expend nor Price is
            // set, the four buttons keep the template's states.
            if (item == null || itemBase.MainType == (int)ItemMainType.IMT_Special) {
                if (shopGoods.Expend != null) {
                    UnityTools.SetActive(buttonUnEquip, false);
                    UnityTools.SetActive(buttonEquip, false);
                    UnityTools.SetActive(buttonBuy, false);
                    UnityTools.SetActive(buttonComposite, true);
                    UILabel labelComposite = UnityTools.GetComponent<UILabel>(buttonComposite,"LabelComposite ");
                    // Shows the owned fragment count against the required count, so 3 owned of 10
                    // needed reads (3/10).
                    labelComposite.text = string.Format("合成({0}/{1})", Singleton<PlayerDataManager>.Instance.BackPack.FindItemCountWithBase(shopGoods.Expend.ItemId), shopGoods.Expend.ItemNum);
                } else if (shopGoods.Price != null) {
                    UnityTools.SetActive(buttonUnEquip, false);
                    UnityTools.SetActive(buttonEquip, false);
                    UnityTools.SetActive(buttonBuy, true);
                    UnityTools.SetActive(buttonComposite, false);
                    UILabel labelGold = UnityTools.GetComponent<UILabel>(buttonBuy, "LabelGold");
                    UILabel labelGem = UnityTools.GetComponent<UILabel>(buttonBuy, "LabelGem");
                    // Only the label for the price's money type is shown. Any other money type
                    // leaves both labels as the template has them.
                    if (shopGoods.Price.MoneyType == (int)EMoneyType.EM_Gold) {
                        UnityTools.SetActive(labelGold, true);
                        UnityTools.SetActive(labelGem, false);
                        labelGold.text = shopGoods.Price.MoneyNum.ToString();
                    } else if (shopGoods.Price.MoneyType == (int)EMoneyType.EM_Gem) {
                        UnityTools.SetActive(labelGold, false);
                        UnityTools.SetActive(labelGem, true);
                        labelGem.text = shopGoods.Price.MoneyNum.ToString();
                    }
                }
            } else {
                if (item.Attrib.PlayerEquiped) {
                    UnityTools.SetActive(buttonUnEquip, true);
                    UnityTools.SetActive(buttonEquip, false);
                    UnityTools.SetActive(buttonBuy, false);
                    UnityTools.SetActive(buttonComposite, false);
                } else {
                    UnityTools.SetActive(buttonUnEquip, false);
                    UnityTools.SetActive(buttonEquip, true);
                    UnityTools.SetActive(buttonBuy, false);
                    UnityTools.SetActive(buttonComposite, false);
                }
            }
            return true;
        });
        yield return new WaitForEndOfFrame();
        mGrid.Reposition();
    }

    private void OnClickButtonSkill(GameObject sender) {
        // The button's grandparent is the row, so this swaps only that row's Skin and Skill faces
        // and leaves other rows alone.
        Transform skinRoot = sender.transform.parent.parent.Find("Skin");
        Transform skillRoot = sender.transform.parent.parent.Find("Skill");
        UnityTools.SetActive(skinRoot, false);
        UnityTools.SetActive(skillRoot, true);
    }

    private void OnClickButtonSkin(GameObject sender) {
        Transform skinRoot = sender.transform.parent.parent.Find("Skin");
        Transform skillRoot = sender.transform.parent.parent.Find("Skill");
        UnityTools.SetActive(skinRoot, true);
        UnityTools.SetActive(skillRoot, false); 
    }

    private void OnClickButtonEquip(GameObject sender) {
        // Returns early when the row has no ShopGoods or the player does not own the item, so no
        // request is sent.
        ShopGoods shopGoods = UnityTools.GetUserData<ShopGoods>(sender.transform.parent.parent.gameObject);
        if (shopGoods == null) {
            return;
        }
        Item item = Singleton<PlayerDataManager>.Instance.BackPack.FindItemWithBase(shopGoods.ItemId);
        if (item == null) {
            return;
        }
        // Each ShowLoadingStart is matched by a ShowLoadingEnd at the top of the callback, before
        // the error check, so the loading indicator also ends on failure.
        GlobalScript.ShowLoadingStart();
        // On success the skin worn in the same slot is taken off, this one is marked equipped
        // locally and the list is rebuilt, so the buttons follow at once.
        Request(new RequestUpdateSkinItemEquipedCmd(item.Key, true), delegate (string err, Response response) {
            GlobalScript.ShowLoadingEnd();
            if (!string.IsNullOrEmpty(err)) {
                Window<ErrorWnd>.Open().SetMessage(err);
                return;
            }
            Item worn = Singleton<PlayerDataManager>.Instance.BackPack.FindEquipItemWithSub(item.ItemBase.SubType);
            // The Key comparison stops the item being equipped from being cleared when it is
            // itself the one found in that SubType.
            if (worn != null && worn.Key != item.Key) {
                worn.Attrib.Equiped = 0;
            }
            item.Attrib.Equiped = (int)EItemEquipState.Equipment;
            Init ();
        });
    }

    private void OnClickButtonUnEquip(GameObject sender) {
        ShopGoods shopGoods = UnityTools.GetUserData<ShopGoods>(sender.transform.parent.parent.gameObject);
        if (shopGoods == null) {
            return;
        }
        Item item = Singleton<PlayerDataManager>.Instance.BackPack.FindItemWithBase(shopGoods.ItemId);
        if (item == null) {
            return;
        }
        GlobalScript.ShowLoadingStart();
        // Unequip needs no slot lookup. After success, only this item's Equiped is reset to 0
        // before the rebuild.
        Request(new RequestUpdateSkinItemEquipedCmd(item.Key, false), delegate (string err, Response response) {
            GlobalScript.ShowLoadingEnd();
            if (!string.IsNullOrEmpty(err)) {
                Window<ErrorWnd>.Open().SetMessage(err);
                return;
            }
            item.Attrib.Equiped = 0;
            Init ();
        });
    }

    /// <summary>
    /// Nothing is sent until the player confirms the message box. The request buys a count of 1 by
    /// ShopId and Index, and on success this handler changes no local state.
    /// </summary>
    private void OnClickButtonBuy(GameObject sender) {
        ShopGoods shopGoods = UnityTools.GetUserData<ShopGoods>(sender.transform.parent.parent.gameObject);
        if (shopGoods == null) {
            return;
        }
        ItemBase itemBase = Singleton<ItemBaseManager>.Instance.GetItem(shopGoods.ItemId); 
        Window<MessageWnd>.Open().SetMessageFormat("购买", "购买 {0} 皮肤", itemBase.Name);
        Window<MessageWnd>.Instance.ConfirmHandler = delegate () {
            GlobalScript.ShowLoadingStart();
            Request(new RequestBuyShopItemCmd(shopGoods.ShopId, shopGoods.Index, 1), delegate (string err, Response response) {
                GlobalScript.ShowLoadingEnd();
                if (!string.IsNullOrEmpty(err)) {
                    Window<ErrorWnd>.Open().SetMessage(err);
                    return;
                }
            });
        };
    }

    private void OnClickButtonComposite(GameObject sender) {
        ShopGoods shopGoods = UnityTools.GetUserData<ShopGoods>(sender.transform.parent.parent.gameObject);
        if (shopGoods == null || shopGoods.Expend == null) {
            return;
        }
        // The fragment count is checked before any dialog opens. With 3 owned and 10 required, the
        // message box reports the shortfall and no request is made. Otherwise the confirm handler
        // sends the same buy command that OnClickButtonBuy uses.
        if (Singleton<PlayerDataManager>.Instance.BackPack.FindItemCountWithBase(shopGoods.Expend.ItemId) < shopGoods.Expend.ItemNum) {
            Window<MessageWnd>.Open ().SetMessage ("碎片数量不足", EMessageStyle.OK);
            return;
        }
        ItemBase itemBase = Singleton<ItemBaseManager>.Instance.GetItem(shopGoods.ItemId);
        Window<MessageWnd>.Open().SetMessageFormat("合成", "合成 {0}", itemBase.Name);
        Window<MessageWnd>.Instance.ConfirmHandler = delegate () {
            GlobalScript.ShowLoadingStart();
            Request(new RequestBuyShopItemCmd(shopGoods.ShopId, shopGoods.Index, 1), delegate (string err, Response response) {
                GlobalScript.ShowLoadingEnd();
                if (!string.IsNullOrEmpty(err)) {
                    Window<ErrorWnd>.Open().SetMessage(err);
                    return;                 
                }
            });
        };
    }

    private void OnClickButtonGem(GameObject sender) {
        // Each tab returns early when it is already selected. Otherwise it switches mShopType,
        // restarts the rebuild and springs the scroll view toward (30, -8, 0), as Start does.
        if (mShopType == EShopType.Gem) {
            return;
        }
        mShopType = EShopType.Gem;
        Init();
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(30f, -8f, 0), 8f);
    }

    private void OnClickButtonGold(GameObject sender) {
        if (mShopType == EShopType.Gold) {
            return;
        }
        mShopType = EShopType.Gold;
        Init();
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(30f, -8f, 0), 8f);
    }

    private void OnClickButtonFragment(GameObject sender) {
        if (mShopType == EShopType.Fragment) {
            return;
        }
        mShopType = EShopType.Fragment;
        Init();
        SpringPanel.Begin(mScrollView.gameObject, new Vector3(30f, -8f, 0), 8f);
    }

    private void OnClickButtonClose(GameObject sender) {
        Window<SkinWnd>.Close();
    }

}
