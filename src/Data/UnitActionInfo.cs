using System.Collections.Generic;
using ProtoBuf;

namespace Data
{
    /// <summary>
    /// 单位动作数据: the action groups of one unit (ActionManager loads one per action ID).
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class UnitActionInfo
    {
        List<ActionGroup> mActionGroupList = new List<ActionGroup>();

        public List<ActionGroup> ActionGroupList
        {
            get { return mActionGroupList; }
            set { mActionGroupList = value; }
        }

        /// <summary>
        /// The group whose GroupNum is idx, or null.
        /// </summary>
        public ActionGroup GetActionGroup(int idx)
        {
            return mActionGroupList.Find(x => x.GroupNum == idx);
        }
    }
}
