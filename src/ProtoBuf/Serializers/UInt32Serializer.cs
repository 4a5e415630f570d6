/*
 * Reads and writes unsigned 32-bit values through ProtoReader.ReadUInt32 and
 * ProtoWriter.WriteUInt32. The model argument is ignored, and Read returns a fresh value, never
 * using the old one.
 */
using System;
namespace ProtoBuf.Serializers
{
    sealed class UInt32Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(UInt32);
        public UInt32Serializer(ProtoBuf.Meta.TypeModel model) { }
        public Type ExpectedType { get { return expectedType; } }
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt32();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Value must be a boxed UInt32; an int or long box fails this unboxing cast.
            ProtoWriter.WriteUInt32((UInt32)value, dest);
        }
    }
}
