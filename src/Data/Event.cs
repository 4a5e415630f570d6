using ProtoBuf;

namespace Data
{
    /// <summary>
    /// 动作事件: fires once when the action's state passes TriggerTime (percent, 35 = 0.35).
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class Event
    {
        int mTriggerTime;
        EventData mEventDetailData;

        public int TriggerTime
        {
            get { return mTriggerTime; }
            set { mTriggerTime = value; }
        }

        /// <summary>
        /// 事件类型, taken from the detail data.
        /// </summary>
        [ProtoIgnore]
        public EEvent EventType
        {
            get { return mEventDetailData.Type(); }
        }

        public EventData EventDetailData
        {
            get { return mEventDetailData; }
            set { mEventDetailData = value; }
        }
    }
}
