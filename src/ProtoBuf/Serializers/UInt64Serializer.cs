/*
 * Reads and writes unsigned 64-bit values through ProtoReader.ReadUInt64 and
 * ProtoWriter.WriteUInt64. The model argument is ignored, and Read returns a fresh value, never
 * using the old one.
 */
using System;
namespace ProtoBuf.Serializers
{
    sealed class UInt64Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(UInt64);
        public UInt64Serializer(ProtoBuf.Meta.TypeModel model) { }
        public Type ExpectedType { get { return expectedType; } }
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Value must be a boxed UInt64; any other boxed type fails this cast.
            ProtoWriter.WriteUInt64((UInt64)value, dest);
        }
    }
}
