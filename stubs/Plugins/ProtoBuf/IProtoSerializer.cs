// Stand-in for a protobuf-net internal (ProtoBuf.Serializers.IProtoSerializer) that src/ProtoBuf implements:
// the members src/ProtoBuf uses.
using System;

namespace ProtoBuf.Serializers
{
    public interface IProtoSerializer
    {
        Type ExpectedType { get; }
        bool RequiresOldValue { get; }
        bool ReturnsValue { get; }
        void Write(object value, ProtoWriter dest);
        object Read(object value, ProtoReader source);
    }
}
