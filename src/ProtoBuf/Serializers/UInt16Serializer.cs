/*
 * Reads and writes unsigned 16-bit values by passing them to ProtoReader.ReadUInt16 and
 * ProtoWriter.WriteUInt16. Read ignores any existing value and returns a new one, which matches
 * RequiresOldValue false and ReturnsValue true.
 */
using System;
namespace ProtoBuf.Serializers
{
    class UInt16Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(UInt16);
        public UInt16Serializer(ProtoBuf.Meta.TypeModel model) { }
        public virtual Type ExpectedType { get { return expectedType; } }
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }
        public virtual void Write(object value, ProtoWriter dest)
        {
            // The unboxing cast means value must be a boxed UInt16; any other type throws
            // InvalidCastException.
            ProtoWriter.WriteUInt16((UInt16)value, dest);
        }
    }
}
