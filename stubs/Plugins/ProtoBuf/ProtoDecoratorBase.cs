// Stand-in for a protobuf-net internal (ProtoBuf.Serializers.ProtoDecoratorBase) that src/ProtoBuf derives from:
// a serializer that hands on to the one it wraps.
using System;

namespace ProtoBuf.Serializers
{
    public abstract class ProtoDecoratorBase : IProtoSerializer
    {
        protected readonly IProtoSerializer Tail;

        protected ProtoDecoratorBase(IProtoSerializer tail)
        {
            Tail = tail;
        }

        public abstract Type ExpectedType { get; }
        public abstract bool RequiresOldValue { get; }
        public abstract bool ReturnsValue { get; }
        public abstract void Write(object value, ProtoWriter dest);
        public abstract object Read(object value, ProtoReader source);
    }
}
