/*
 * A box-shaped attack frame that protobuf-net serializes from its public properties. Its Type
 * override reports Cuboid, so code holding only an AttackFrame can tell which shape it has and
 * read the width, height and length.
 */
using ProtoBuf;

namespace Data
{
    /// <summary>
    /// 长方体攻击框; sizes in hundredths of a unit, so Width 200 is 2 units.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.AllPublic)]
    public class FrameCuboid : AttackFrame
    {
        int mWidth;
        int mHeight;
        int mLength;

        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }

        public int Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public int Length
        {
            get { return mLength; }
            set { mLength = value; }
        }

        /// <summary>
        /// Constant per subclass, so every FrameCuboid reports the same frame type.
        /// </summary>
        public override EHitDefnitionFrame Type()
        {
            return EHitDefnitionFrame.Cuboid;
        }
    }
}
