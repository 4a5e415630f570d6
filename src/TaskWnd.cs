/*
 * Displays the daily task list and a diamond bonus bar from server data fetched when the window
 * starts. Init stores the TaskListData reply in mTaskListData, which RebuildList reads and the
 * claim, reset and bonus handlers edit. RebuildList clears the grid and redraws the counters, the
 * bonus button state and one row per task. On success, each handler patches mTaskListData locally
 * and rebuilds instead of fetching the list again. Each row is named after its task id, and the
 * handlers parse that name back from the clicked button's grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskWnd : BaseWindow
{
    UIGrid mGrid;
    Transform mItemControl;
    UILabel mLabelTaskCount;
    UILabel mLabelDiamondAward;
    UISlider mSliderDiamondAward;
    Transform mButtonDiamondAward;
    Transform mButtonIsDiamondAward;
    Transform mButtonNoDiamondAward;

    /// <summary>
    /// This stays null until Init's request succeeds. RebuildList and the claim, reset and bonus
    /// handlers read it directly, so they must only run after that reply.
    /// </summary>
    TaskListData mTaskListData = null;
    
    /// <summary>
    /// Widgets are found by fixed paths that must match the prefab hierarchy. The row template is
    /// hidden so only its clones show.
    /// </summary>
    void Awake()
    {
        mGrid = UnityTools.GetComponent<UIGrid>(transform, "AnchorCenter/Scroll View/Grid");
        mItemControl = transform.Find("AnchorCenter/Scroll View/Grid/ItemControl");
        mLabelTaskCount = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelTaskCount");
        mLabelDiamondAward = UnityTools.GetComponent<UILabel>(transform, "AnchorCenter/LabelDiamondAward");
        mSliderDiamondAward = UnityTools.GetComponent<UISlider>(transform, "AnchorCenter/SliderDiamondAward");
        mButtonDiamondAward = transform.Find("AnchorCenter/ButtonDiamondAward");
        mButtonIsDiamondAward = transform.Find("AnchorCenter/ButtonIsDiamondAward");
        mButtonNoDiamondAward = transform.Find("AnchorCenter/ButtonNoDiamondAward");

        UnityTools.SetActive(mItemControl, false);
    }

	/// <summary>
	/// The request is made in Start, after Awake has cached the widgets, so RebuildList finds them
	/// set.
	/// </summary>
	void Start () 
    {
        Init();
	}

    public void Init()
    {
        // An error opens ErrorWnd and leaves mTaskListData as it was. Otherwise the data is stored
        // before RebuildList starts reading it.
        Request<TaskListData>(new RequestTaskListDataCmd(), (string err, TaskListData response) =>
            {
                GlobalScript.ShowLoadingEnd();
                if (!string.IsNullOrEmpty(err))                
                {
                    Window<ErrorWnd>.Open().SetMessage(err);
                    return;
                }
        	    mTaskListData = response;

                //设置钻石周常奖励
                StartCoroutine(RebuildList());

                return;
            }        
        );
    }

    /// <summary>
    /// Redraws the whole window from mTaskListData, so callers only need to edit that data and
    /// restart this coroutine.
    /// </summary>
    IEnumerator RebuildList()
    {
        //移除当前任务列表
        foreach (Transform child in mGrid.GetChildList())        
        {
            UnityTools.Destroy(child);
        }

        // Waits to the end of the frame before adding rows, giving the removals above a frame to
        // take effect.
        yield return new WaitForEndOfFrame();

        // Config values come from the first MixBaseManager item. The count covers every dailys
        // entry, received ones included: 3 entries with TotalGot 5 show 3/5, and a null list
        // counts as 0.
        mLabelTaskCount.text = string.Format("已获得任务 {0}/{1}", null != mTaskListData.dailys ? mTaskListData.dailys.Count : 0, Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskConfig.TotalGot);
        mLabelDiamondAward.text = string.Format("{0}/{1}", mTaskListData.FinTaskNum, Singleton<MixBaseManager>.Instance.GetAllItem()[0].ActiveTask.FinCount);
        // Float division gives the bar fill, so FinTaskNum 2 of FinCount 5 is 0.4.
        mSliderDiamondAward.value = (float)mTaskListData.FinTaskNum / (float)Singleton<MixBaseManager>.Instance.GetAllItem()[0].ActiveTask.FinCount;
        // Exactly one of the three bonus buttons is shown. It is the claimable one when the bonus
        // is unclaimed and FinTaskNum has reached FinCount, the claimed one once IsPickupReward is
        // set, and the not-yet-reached one otherwise.
        if ((!mTaskListData.IsPickupReward) && (mTaskListData.FinTaskNum >= Singleton<MixBaseManager>.Instance.GetAllItem()[0].ActiveTask.FinCount))
        {
            UnityTools.SetActive(mButtonDiamondAward, true);
            UnityTools.SetActive(mButtonIsDiamondAward, false);
            UnityTools.SetActive(mButtonNoDiamondAward, false);
        }
        else if (mTaskListData.IsPickupReward)
        {
            UnityTools.SetActive(mButtonDiamondAward, false);
            UnityTools.SetActive(mButtonIsDiamondAward, true);
            UnityTools.SetActive(mButtonNoDiamondAward, false);
        }
        else
        {
            UnityTools.SetActive(mButtonDiamondAward, false);
            UnityTools.SetActive(mButtonIsDiamondAward, false);
            UnityTools.SetActive(mButtonNoDiamondAward, true);
        }

        if (null != mTaskListData.dailys)
        {
            for (int i = 0; i < mTaskListData.dailys.Count; i++)
            {
                TaskData data = mTaskListData.dailys[i];
                // Tasks with no config entry and tasks already received get no row, so claimed
                // tasks vanish from the list after a rebuild.
                TaskBase task = Singleton<TaskBaseManager>.Instance.GetItem(data.id);
                if (null == task)
                {
                    continue;
                }
                if (TaskState.TS_Received == data.state)
                {
                    continue;
                }

                Transform itemControl = UnityTools.AddChild(mItemControl, mGrid);
                UnityTools.SetActive(itemControl, true);
                // The row name carries the task id. The receive button sits at
                // TaskInfo/ButtonReceiveTask, so its grandparent is this row and its click handler
                // parses the id from this name.
                itemControl.name = data.id.ToString();                

                Transform taskInfo = itemControl.Find("TaskInfo");
                UILabel labelName = UnityTools.GetComponent<UILabel>(taskInfo, "LabelName");
                UILabel labelDesc = UnityTools.GetComponent<UILabel>(taskInfo, "LabelDesc");
                UILabel labelProgress = UnityTools.GetComponent<UILabel>(taskInfo, "LabelProgress");
                UILabel labelNum = UnityTools.GetComponent<UILabel>(taskInfo, "LabelNum");
                UILabel labelItemName = UnityTools.GetComponent<UILabel>(taskInfo, "LabelItemName");
                UISprite spriteGold = UnityTools.GetComponent<UISprite>(taskInfo, "SpriteGold");
                UISprite spriteGem = UnityTools.GetComponent<UISprite>(taskInfo, "SpriteGem");
                UISprite spriteFinished = UnityTools.GetComponent<UISprite>(taskInfo, "SpriteFinished");
                UISlider sliderProgress = UnityTools.GetComponent<UISlider>(taskInfo, "SliderProgress");
                Transform buttonReceiveTask = taskInfo.Find("ButtonReceiveTask");

                labelName.text = task.Name;
                labelDesc.text = task.Desc;

                //设置进度显示
                if (TaskState.TS_Finished == data.state)
                {
                    // Finished tasks show the done mark and claim button instead of progress, and
                    // are moved to the front of the grid's children.
                    UnityTools.SetActive(labelProgress, false);
                    UnityTools.SetActive(spriteFinished, true);
                    UnityTools.SetActive(sliderProgress, false);
                    UnityTools.SetActive(buttonReceiveTask, true);

                    itemControl.SetAsFirstSibling();
                }
                else
                {
                    UnityTools.SetActive(labelProgress, true);
                    UnityTools.SetActive(spriteFinished, false);
                    UnityTools.SetActive(sliderProgress, true);
                    UnityTools.SetActive(buttonReceiveTask, false);

                    // Progress is data.value against task.Param2, so 3 of 10 shows 3/10 and fills
                    // the slider to 0.3.
                    labelProgress.text = string.Format("{0}/{1}", data.value, task.Param2);
                    sliderProgress.value = (float)data.value / (float)task.Param2;
                }

                //设置奖励显示
                if (null != task.RewardMoney)
                {
                    // The row shows only the first reward entry, and money wins when both money
                    // and item rewards exist. A money type other than gold or gem leaves the label
                    // and sprite visibility as cloned.
                    switch ((EMoneyType)(task.RewardMoney[0].MoneyType))
                    {
                        case EMoneyType.EM_Gold:
                            {
                                UnityTools.SetActive(labelItemName, false);
                                UnityTools.SetActive(spriteGold, true);
                                UnityTools.SetActive(spriteGem, false);
                            }
                            break;
                        case EMoneyType.EM_Gem:
                            {
                                UnityTools.SetActive(labelItemName, false);
                                UnityTools.SetActive(spriteGold, false);
                                UnityTools.SetActive(spriteGem, true);
                            }
                            break;
                    }

                    labelNum.text = string.Format("x{0}", task.RewardMoney[0].MoneyNum);
                }
                else if (null != task.RewardItem)
                {
                    UnityTools.SetActive(labelItemName, true);
                    UnityTools.SetActive(spriteGold, false);
                    UnityTools.SetActive(spriteGem, false);

                    // An item id unknown to ItemBaseManager leaves the name label with the
                    // template's text, while the count is still set.
                    ItemBase item = Singleton<ItemBaseManager>.Instance.GetItem(task.RewardItem[0].ItemId);
                    if (null != item)
                    {
                        labelItemName.text = item.Name;
                    }
                    labelNum.text = string.Format("x{0}", task.RewardItem[0].ItemNum);
                }
            }
        }

        yield return new WaitForEndOfFrame();
        mGrid.Reposition();
    }

    /// <summary>
    /// Claims a finished task's reward. The id comes from the row name two levels above the button,
    /// and a name that isn't an integer makes the click do nothing.
    /// </summary>
    void OnClickButtonReceiveTask(GameObject sender)
    {
        int id = 0;
        if (int.TryParse(sender.transform.parent.parent.name, out id))
        {
            // The loading indicator started here is ended first thing in the reply callback, on
            // error or success.
            GlobalScript.ShowLoadingStart();
            Request(new RequestPickupTaskRewardCmd(id), (string err, Response response) =>
                {
                    GlobalScript.ShowLoadingEnd();
                    if (!string.IsNullOrEmpty(err))
                    {
                        Window<ErrorWnd>.Open().SetMessage(err);
                        return;
                    }

                    TaskBase task = Singleton<TaskBaseManager>.Instance.GetItem(id);
                    if (null != task)
                    {
                        //设置提示奖励显示
                        if (null != task.RewardMoney)
                        {
                            // Unlike the row, the popup lists every money entry here and every
                            // item entry below.
                            for (int i = 0; i < task.RewardMoney.Length; i++)
                            {
                                // RewardWnd is opened only if absent, so every entry of this claim
                                // is bound into the same window.
                                if (!Window<RewardWnd>.Exist)
                                {
                                    Window<RewardWnd>.Open();
                                }

                                switch ((EMoneyType)(task.RewardMoney[i].MoneyType))
                                {
                                    case EMoneyType.EM_Gold:
                                        {
                                            Window<RewardWnd>.Instance.BindGold(task.RewardMoney[i].MoneyNum);
                                        }
                                        break;
                                    case EMoneyType.EM_Gem:
                                        {
                                            Window<RewardWnd>.Instance.BindGem(task.RewardMoney[i].MoneyNum);
                                        }
                                        break;
                                }
                            }
                        }
                        if (null != task.RewardItem)
                        {
                            for (int i = 0; i < task.RewardItem.Length; i++)
                            {
                                if (!Window<RewardWnd>.Exist)
                                {
                                    Window<RewardWnd>.Open();
                                }

                                Window<RewardWnd>.Instance.BindItem(task.RewardItem[i].ItemId, task.RewardItem[i].ItemNum);
                            }
                        }
                    }

                    // The claimed task is marked received locally, as the server keeps it, and the
                    // finished count raised, so the list and bonus bar update without a fresh
                    // server request.
                    TaskData data = mTaskListData.dailys.Find(x => x.id == id);
                    if (null != data)
                    {
                        data.state = TaskState.TS_Received;
                    }
                    mTaskListData.FinTaskNum++;

                    StartCoroutine(RebuildList());

                    return;
                }
            );
        }
    }

    /// <summary>
    /// Asks to reroll a task. A reset count at or over TaskConfig.Total is refused outright. At or
    /// over Free the prompt names the TaskRstCost price, otherwise it shows the free resets left,
    /// so Free 3 with 1 used shows 2.
    /// </summary>
    void OnClickButtonRefreshTask(GameObject sender)
    {        
        if (mTaskListData.TaskRstCount >= Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskConfig.Total)
        {
            Window<MessageWnd>.Open().SetMessage("今日重置次数已经达到上限!", EMessageStyle.OK);
            return;
        }

        if (mTaskListData.TaskRstCount >= Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskConfig.Free)
        {
            switch ((EMoneyType)(Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskRstCost.MoneyType))
            {
                case EMoneyType.EM_Gold:
                    {
                        Window<MessageWnd>.Open().SetMessageFormat("是否消耗 {0} {1} 重置该任务?", 
                            Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskRstCost.MoneyNum, "金币");
                    }
                    break;
                case EMoneyType.EM_Gem:
                    {
                        Window<MessageWnd>.Open().SetMessageFormat("是否消耗 {0} {1} 重置该任务?",
                            Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskRstCost.MoneyNum, "钻石");
                    }
                    break;
            }            
        }
        else
        {
            Window<MessageWnd>.Open().SetMessageFormat("是否免费重置该任务内容?\n\n今日免费重置次数: {0}次",
                Singleton<MixBaseManager>.Instance.GetAllItem()[0].TaskConfig.Free - mTaskListData.TaskRstCount);
        }
        // The reset request is sent only if the user confirms, and the id is parsed then from the
        // sender captured by this closure.
        Window<MessageWnd>.Instance.ConfirmHandler = () =>
            {
                int id = 0;
                if (int.TryParse(sender.transform.parent.parent.name, out id))
                {
                    GlobalScript.ShowLoadingStart();
                    Request<TaskData>(new RequestResetDailyTaskCmd(id), (string err, TaskData response) =>
                        {
                            GlobalScript.ShowLoadingEnd();
                            if (!string.IsNullOrEmpty(err))
                            {
                                Window<ErrorWnd>.Open().SetMessage(err);
                                return;
                            }

                            // The reset count rises on any success, even when no new task data
                            // comes back.
                            mTaskListData.TaskRstCount++;

                            if (null != response)
                            {
                                // The server's new TaskData replaces the old entry at the same
                                // index, keeping the list order for the rebuild.
                                int index = mTaskListData.dailys.FindIndex(x => x.id == id);
                                mTaskListData.dailys[index] = response;

                                StartCoroutine(RebuildList());
                            }

                            return;
                        }
                    );
                }
            }
        ;
    }

    /// <summary>
    /// Claims the diamond bonus with the same pickup command and id 0. On success IsPickupReward is
    /// set so RebuildList shows the claimed button, and RewardWnd shows the ActiveTask.Gem amount.
    /// </summary>
    void OnClickButtonDiamondAward(GameObject sender)
    {
        GlobalScript.ShowLoadingStart();
        Request(new RequestPickupTaskRewardCmd(0), (string err, Response response) =>
            {
                GlobalScript.ShowLoadingEnd();
                if (!string.IsNullOrEmpty(err))
                {
                    Window<ErrorWnd>.Open().SetMessage(err);
                    return;
                }

                mTaskListData.IsPickupReward = true;
                StartCoroutine(RebuildList());
                Window<RewardWnd>.Open();
                Window<RewardWnd>.Instance.BindGem(Singleton<MixBaseManager>.Instance.GetAllItem()[0].ActiveTask.Gem);

                return;
            }
        );        
    }

    /// <summary>
    /// Closes this window through the Window&lt;TaskWnd&gt; helper.
    /// </summary>
    void OnClickButtonClose(GameObject sender)
    {
        Window<TaskWnd>.Close();
    }
}
