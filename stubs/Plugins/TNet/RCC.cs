// Stand-in for TNet (TNet.RCC): marks a remote creation call, a static method that TNManager.Instantiate calls
// by name with the prefab to make the object in each client.
using System;

namespace TNet
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RCC : Attribute
    {
    }
}
