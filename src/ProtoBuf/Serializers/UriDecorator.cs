/*
 * Stores Uri values as text by handing their AbsoluteUri string to the wrapped tail serializer.
 * Reading asks the tail for a string and rebuilds the Uri, which means the tail must read and
 * write strings.
 */
using System;
using ProtoBuf.Meta;
namespace ProtoBuf.Serializers
{
    sealed class UriDecorator : ProtoDecoratorBase
    {
        private static readonly Type expectedType = typeof(Uri);
        public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail) { }
        public override Type ExpectedType { get { return expectedType; } }
        public override bool RequiresOldValue { get { return false; } }
        public override bool ReturnsValue { get { return true; } }
        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((Uri)value).AbsoluteUri, dest);
        }
        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            // An empty string comes back as null, not as a Uri; any other text goes to the Uri
            // constructor.
            return s.Length == 0 ? null : new Uri(s);
        }
    }
}
