// Stand-in for TNet (TNet.RFC): marks a remote function call, a method that TNObject.Send calls by name on the
// components of the object with the same uid in the other clients.
using System;

namespace TNet
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RFC : Attribute
    {
    }
}
