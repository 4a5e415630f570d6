/*
 * Describes one event of kind EEvent.SetDirection that carries a skill base ID and a skill level.
 * Protobuf serializes its public properties implicitly, and EventContent prints both numbers in
 * brackets, so ID 5 at level 2 gives "[5][2]".
 */
namespace Data
{
    [ProtoBuf.ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllPublic)]
    public class EventSetDirection : EventData
    {
        private int mSkillBaseID = 0;
        public int SkillBaseID
        {
            get { return mSkillBaseID; }
            set { mSkillBaseID = value; }
        }

        /// <summary>
        /// Defaults to 1 rather than 0, so an event whose level is never set reports level 1.
        /// </summary>
        private int mSkillLevel = 1;
        public int SkillLevel
        {
            get { return mSkillLevel; }
            set { mSkillLevel = value; }
        }

        /// <summary>
        /// 事件类型
        /// </summary>
        public override EEvent Type()
        {
            return EEvent.SetDirection;
        }

        public override string ToString()
        {
            return "残影";
        }

        /// <summary>
        /// 事件内容
        /// </summary>
        public override string EventContent()
        {
            return string.Format("[{0}][{1}]", mSkillBaseID, mSkillLevel);
        }
    }
}
