// Stand-in for TNet (TNet.TNObject): a networked object, named by the uid the server gave it (the same in every
// client) and owned by the player who made it. Send passes an RFC to the channel's other clients through the
// server; a client calls the [RFC] methods of that name on the components of its object with the uid.
using System.Reflection;
using UnityEngine;

namespace TNet
{
    public class TNObject : MonoBehaviour
    {
        private uint mUID;
        private int mOwnerID;

        public uint uid
        {
            get { return mUID; }
            set { mUID = value; }
        }

        public int ownerID
        {
            get { return mOwnerID; }
            set { mOwnerID = value; }
        }

        public bool isMine
        {
            get { return mOwnerID == TNManager.player.id; }
        }

        public Player owner
        {
            get { return TNManager.GetPlayer(mOwnerID); }
        }

        /// <summary>For All the RFC runs here at once; the others of the channel get it through the server (out of a
        /// channel there are none).</summary>
        public void Send(string rfcName, Target target, params object[] objs)
        {
            if (target == Target.All)
                Call(rfcName, objs);
            if (TNManager.isInChannel)
                TNManager.client.Send(mUID, rfcName, target, objs);
        }

        internal void Call(string func, object[] args)
        {
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
                foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == func && m.IsDefined(typeof(RFC), true))
                        m.Invoke(mb, args);
        }
    }
}
