/*
 * Runs a scrolling announcement banner from a queue of messages ordered by level, then by
 * insertion id. The highest message is shown on a label, counted until it has played its loop
 * count, and then optionally re-queued after a delay. OnUpdate fetches a JSON array once per run
 * and feeds each entry into AddContext through the static Instance, so Awake must already have
 * run. OnComplete counts one play per call and hands over to startNewAnnounce, which takes the
 * next message or hides the window when the queue is empty.
 */
using DG.Tweening;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AnnounceWnd : MonoBehaviour
{
    public class ContextData : IComparable
    {
        public int level;
        public int loop;
        public int time;
        public string text;
        public int id;
        public string removeTime;
        /// <summary>
        /// -1 means the message is never re-queued, since OnComplete only re-adds it when this is
        /// greater than zero.
        /// </summary>
        public int reAddTime = -1;
        public int CompareTo(object obj)
        {     
            var a = (ContextData)obj;
            // Higher level wins, and equal levels fall back to id. For two level 5 entries with
            // ids 3 and 7, 7 - 3 = 4 > 0, so the later-added entry compares greater and list.Max
            // picks it.
            return (level == a.level) ? id - a.id : level-a.level;
        }
    }

    private UILabel text;
    private DOTweenAnimation anim;
    private Transform mText;
    public static bool init = false;
    public static AnnounceWnd Instance;

    public List<ContextData> list = new List<ContextData>();
    private ContextData current=null;
    public int id = 1;
    

    public static IEnumerator OnUpdate()
    {
        // The static flag lets only the first run of the coroutine fetch anything, and no shown
        // code resets it.
        if (init) yield break;
        init = true;
        WWW www = new WWW("http://apk.shot-announce.example/shot/shotAnnounce/config.json");
      
        while (true)
        {
            if (www.isDone)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log(www.text);
                    var list = Json.Deserialize(www.text);
                    foreach (var val in list as List<object>)
                    {
                        // Each element is serialized back to JSON so that JsonUtility can map
                        // fields by name onto ContextData. Any id or time in the feed is ignored,
                        // because AddContext builds a fresh entry.
                        ContextData data = JsonUtility.FromJson<ContextData>(Json.Serialize(val));
                        Instance.AddContext(data.level, data.loop, data.text,data.reAddTime,data.removeTime);                            
                    }
                }
                www.Dispose();
                yield break;
            }
            else
            {
                // An error reported before completion ends the coroutine without reading a body.
                if (!string.IsNullOrEmpty(www.error))
                { 
                    www.Dispose();
                    yield break;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }


    void Awake(){
        Instance = this;
    }
    void Start(){
        text = UnityTools.GetComponent<UILabel>(transform, "panel/GameObject");
        anim = UnityTools.GetComponent<DOTweenAnimation>(transform, "panel/GameObject");
        mText = UnityTools.GetComponent<Transform>(transform, "panel/GameObject");
        // The window starts hidden, and AddContext reactivates it when a valid message arrives.
        gameObject.SetActive(false);      
    }

    /// <summary>
    /// 添加广播
    /// </summary>
    /// <param name="level">优先级权重</param>
    /// <param name="loopTime">循环播放次数</param>
    /// <param name="text">文字内容</param>
    /// <param name="reAddSecond">结束后重新加入到队列的时间间隔</param>
    public void AddContext(int level,int loopTime,string text,int reAddSecond=-1,string removeTime="")
    {
        //判断消息是否可用
        if (!isValid(removeTime)) return;
      
        gameObject.SetActive(true);
        // The id counter only grows, so every entry gets a distinct id and CompareTo never ties.
        list.Add(new ContextData() { level = level, loop = loopTime, text = text,id=id++,reAddTime=reAddSecond,removeTime=removeTime });
        if (current == null)
       {//如果当前没有播放任何广播则播放此播报
            startNewAnnounce();
            UnityTools.GetComponent<DOTweenAnimation>(transform, "panel/GameObject").DORestart();
        }
        else
        {//如果当前正在播放广播则检查优先级
            // Only a level of exactly 100000 interrupts playback. The current message is dropped
            // rather than re-queued, and startNewAnnounce picks the highest entry, which is the
            // new one unless another has a greater level.
            if (level == 100000)
            {//如果优先则跳过当前播放新的广告
                startNewAnnounce();
                UnityTools.GetComponent<DOTweenAnimation>(transform, "panel/GameObject").DORestart();
                return;
            }
        }
    }

    //开启新的播放内容
    public void startNewAnnounce()
    {
        current = null;
        if (list.Count == 0)
        {//如果无内容需要播放直接隐藏并返回
            gameObject.SetActive(false);
            return;
        }
        // Max compares entries through ContextData.CompareTo.
        var next = list.Max();//获取优先级最高的
        if (next == null)
        {//如果优先级最高的为空
            gameObject.SetActive(false);
            return;
        }
        list.Remove(next);//移除队列中的对象
        text.text = next.text;//设置文字
        current = next;//设置为当前广告
        

    }

    public bool isValid(string time)
    {
        if (string.IsNullOrEmpty(time)) return true;
        DateTime result = DateTime.Now;
        try
        {
            // The text must match year/month/day hour:minute with slashes and a 24-hour clock. Any
            // other shape throws and counts as invalid.
            result = DateTime.ParseExact(time, "yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return false;
        }
        Debug.Log(result.ToLongTimeString());
        // A message stays valid only while its removal time is strictly in the future, measured
        // against local time.
        if (DateTime.Compare(result, DateTime.Now) > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void OnComplete()
    {
        if (current == null) return;//如果当前没有需要播放的广告直接返回
        current.time++;//增加已播放次数
        // With loop 3, the third call raises time to 3 and ends the message. A loop of 0 or less
        // ends it after the first call.
        if (current.time >= current.loop)
        {//如果播放的次数大于当前循环次数
            current.time = 0;
            if (current.reAddTime > 0 && isValid(current.removeTime))
            {//并且需要重新添加到播放队列中则先把此广告存储到临时广告中再加到队列中               
                // The entry is captured before startNewAnnounce replaces current. After reAddTime
                // seconds it goes back through AddContext, which checks removeTime again and gives
                // it a new id.
                ContextData reAdd = current;
                DOVirtual.DelayedCall(reAdd.reAddTime,()=>{
                    AddContext(reAdd.level,reAdd.loop,reAdd.text,reAdd.reAddTime,reAdd.removeTime);
                });

            }
            startNewAnnounce();//此广告播放完毕开始播放新广告
        }
    }

}
