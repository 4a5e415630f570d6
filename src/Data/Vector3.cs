/*
 * Stores a position as three integers counting hundredths of a Unity unit, so protobuf carries
 * exact integers through the public X, Y and Z properties. UnityVector3 is excluded from
 * serialization and converts both ways: reading divides by 100, and writing multiplies by 100 and
 * rounds. Zero and One build a new instance on every read, so callers can change the result
 * without touching a shared value.
 */
using UnityEngine;

namespace Data
{
    [ProtoBuf.ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllPublic)]
    public class Vector3
    {
        private int mX;
        private int mY;
        private int mZ;

        public Vector3()
        {
        }

        public Vector3(int x, int y, int z)
        {
            mX = x;
            mY = y;
            mZ = z;
        }
        public int X
        {
            get { return mX; }
            set { mX = value; }
        }
        public int Y
        {
            get { return mY; }
            set { mY = value; }
        }
        public int Z
        {
            get { return mZ; }
            set { mZ = value; }
        }
        
        [ProtoBuf.ProtoIgnore]
        public UnityEngine.Vector3 UnityVector3
        {
            get
            {
                // Each integer is scaled by 0.01, so a stored 150 becomes 1.5 units.
                return new UnityEngine.Vector3(X * 0.01f, Y * 0.01f, Z * 0.01f);
            }
            set
            {
                // RoundToInt takes the nearest hundredth: 0.123 becomes 12 and -0.127 becomes
                // -13, so a value read back from the getter is stored unchanged.
                mX = Mathf.RoundToInt(value.x * 100);
                mY = Mathf.RoundToInt(value.y * 100);
                mZ = Mathf.RoundToInt(value.z * 100);
            }
        }

        public override string ToString()
        {
            return X + ", " + Y + ", " + Z;
        }

        public static Vector3 Zero
        {
            get
            {
                return new Vector3(0, 0, 0);
            }
        }
        public static Vector3 One
        {
            get
            {
                // 100 hundredths make one Unity unit, so One is a unit vector on each axis in
                // Unity terms.
                return new Vector3(100, 100, 100);
            }
        }
    }
}
