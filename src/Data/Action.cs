/*
 * Defines serializable action data. An Action carries movement, rotation, hurt and attack flags
 * plus lists of events and attack definitions, and an ActionGroup holds a numbered list of
 * actions. With ImplicitFields.AllPublic, protobuf-net serializes the public properties and
 * assigns their tags alphabetically by member name. Renaming or adding a public member therefore
 * changes the layout of already saved data.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Data
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Action
    {
        String mID = "N0000";
        String mName = "未命名";
        String mDesc = "未描述";

        bool mCanMove = false;  //!< 标记移动
        bool mCanRotate = false;    //!< 标记转动
        bool mCanHurt = false;  //!< 标记能否受击
        bool mCanAttack = false;    //!< 标记能否攻击

        List<Event> mEvents = new List<Event>();

        List<AttackDef> mAttackDefs = new List<AttackDef>();

        public String ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public String Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public String Desc
        {
            get { return mDesc; }
            set { mDesc = value; }
        }

        public bool CanMove
        {
            get { return mCanMove; }
            set { mCanMove = value; }
        }

        public bool CanRotate
        {
            get { return mCanRotate; }
            set { mCanRotate = value; }
        }

        public bool CanHurt
        {
            get { return mCanHurt; }
            set { mCanHurt = value; }
        }

        public bool CanAttack
        {
            get { return mCanAttack; }
            set { mCanAttack = value; }
        }

        public List<Event> Events
        {
            get { return mEvents; }
            set { mEvents = value; }
        }

        public List<AttackDef> AttackDefs
        {
            get { return mAttackDefs; }
            set { mAttackDefs = value; }
        }
        
        public Action Clone()
        {
            return GlobalScript.DeepCopy(this);    
        }

        public override string ToString()
        {
            return String.Format("[{0}][{1}][{2}]", mID, mName, mDesc);
        }

        /// <summary>
        /// Orders events by ascending TriggerTime. List.Sort is not stable, so events with equal
        /// trigger times may end up in any order.
        /// </summary>
        public void SortEvent()
        {
            mEvents.Sort(new Comparison<Event>((x, y) =>
            {
                return x.TriggerTime - y.TriggerTime;
            }));
        }

        /// <summary>
        /// Orders by SkillBaseID, then SkillLevel, both ascending: (2,1), (1,3), (1,2) becomes
        /// (1,2), (1,3), (2,1).
        /// </summary>
        public void SortAttackDefs()
        {
            mAttackDefs.Sort(new Comparison<AttackDef>((x, y) =>
            {
                return x.SkillBaseID != y.SkillBaseID ? x.SkillBaseID - y.SkillBaseID : x.SkillLevel - y.SkillLevel;
            }));
        }
    }


    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class ActionGroup
    {
        List<Action> mActionList = new List<Action>();
        int mGroupNum;
        String mDesc = "未描述";

        public List<Action> ActionList
        {
            get { return mActionList; }
            set { mActionList = value; }
        }

        public int GroupNum
        {
            get { return mGroupNum; }
            set { mGroupNum = value; }
        }

        public String Desc
        {
            get { return mDesc; }
            set { mDesc = value; }
        }

        public ActionGroup Clone()
        {
            return GlobalScript.DeepCopy(this);
        }

        public override string ToString()
        {
            return String.Format("[动作组{0}][{1}]", mGroupNum, mDesc);
        }

        /// <summary>
        /// The id is an Animator hash, not the string ID. Each action's ID is hashed with
        /// Animator.StringToHash, and the first match is returned, or null if none matches.
        /// </summary>
        public Action GetAction(int id)
        {
            return mActionList.Find(x => UnityEngine.Animator.StringToHash(x.ID) == id);
        }

        /// <summary>
        /// string.CompareTo uses the current culture, so the order can differ between machines with
        /// different culture settings.
        /// </summary>
        public void SortActionList()
        {
            mActionList.Sort(new Comparison<Action>((x, y) =>
            {
                return x.ID.CompareTo(y.ID);
            }));
        }

    }


}
