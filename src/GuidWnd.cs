/*
 * A paged tutorial. OnGuidButton components on the guide share a static page index. They slide a
 * content panel sideways to that page and set a title label from a fixed list of four titles.
 * Moving forward past the last page, or pressing a MoveTo button whose id is the last page, closes
 * NewGuidWnd and opens FightRandomSkillWnd with a skill point added. NewGuidWnd holds the first
 * page's animator at speed 0 while a LoadingWnd exists, checking once per frame until it is gone.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class OnGuidButton : MonoBehaviour
{
    public enum ButtonType
    {
        MoveTo, Forword, Back
    }
    public ButtonType onClick;
    public int id;
    public Transform contex;


    /// <summary>
    /// Shared by all button instances. Every Awake resets it to 0, so the guide starts from the
    /// first page whenever these buttons are created.
    /// </summary>
    public static int currentId;
    public UILabel text;
    private List<string> textList = new List<string>() { "移动和攻击", "皮肤技能", "界面信息", "地图物件" };
    

    /// <summary>
    /// Page count. Valid pages run from 0 to maxId - 1 and index the four entries of textList.
    /// </summary>
    private int maxId = 4;//0 1 2 3

    void Awake()
    {
        currentId = 0;
        text.text = textList[currentId];
    }

    void Update()
    {
        // The forward button's tween plays only while the last page is showing and is paused on
        // every other page.
        if (onClick == ButtonType.Forword)
        {
            if (currentId == maxId - 1)
            {
                GetComponent<DOTweenAnimation>().DOPlay();
            }
            else
            {
                GetComponent<DOTweenAnimation>().DOPause();
            }
        }
       
    }

    void Start()
    {
        if (GetComponent<Animation>())
        {
           GetComponent<Animation>().Play();
        }
    }

    public void OnEnd()
    {
        Window<NewGuidWnd>.Close();
        Window<FightRandomSkillWnd>.Open().AddSkillPoint(true);
    }

    public void OnPress(bool press)
    {
        // Acts only on release, when press is false.
        if (!press)
        {
            int targetId = currentId;
            switch (onClick)
            {
                case ButtonType.MoveTo:
                    {
                        // A MoveTo button jumps to the page after its own id, not after currentId.
                        // If its id is the last page, it ends the guide instead.
                        if (id == maxId-1)
                        {
                            OnEnd();
                            return;
                        }
                        targetId = id + 1;
                    }
                    break;
                case ButtonType.Back:
                    {
                        // Going back from page 0 gives -1, which is ignored, so the index never
                        // goes negative.
                        targetId = currentId - 1;
                        if (targetId == -1)
                        {
                            return;
                        }
                    
                    }
                    break;
                case ButtonType.Forword:
                    {
                        targetId = currentId + 1;
                        if (targetId == maxId)
                        {
                            OnEnd();
                            return;
                        }
                    }
                    break;
            }
            currentId = targetId;
            text.text = textList[currentId];
            // Each page is 1500 * 0.7 = 1050 units wide. Going to page 2, for example, moves the
            // panel to x = -2100 over 0.5 seconds.
            contex.DOLocalMoveX(currentId * -1500 * 0.7f, 0.5f).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                // When the panel arrives back on page 0, the animator on child "1" gets trigger
                // "Anim1" if that is its current state, and "Anim2" otherwise.
                if(currentId == 0)
                {
                    Animator anim = UnityTools.GetComponent<Animator>(contex, "1");
                    if (anim.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("Anim1"))
                    {
                        anim.SetTrigger("Anim1");
                    }
                    else
                    {
                        anim.SetTrigger("Anim2");
                    }
                }
            });
            
        }
    }

}

public class NewGuidWnd : BaseWindow
{
    private Animator anim;

    void Start()
    {
        anim = UnityTools.GetComponent<Animator>(transform, "BG/Panel/Context/1");
        // The first page's animation is frozen until no LoadingWnd exists, so it is not played
        // behind the loading screen.
        anim.speed = 0;

        if (!Window<LoadingWnd>.Exist)
        {
            anim.speed = 1;
        }
        else
        {
            StartCoroutine(waitForLoadingEnd());
        }
    }

    IEnumerator waitForLoadingEnd()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            if (!Window<LoadingWnd>.Exist)
            {
                Debug.Log("Loading End!");
                anim.speed = 1;
                yield break;
            }
        }
    }
}
