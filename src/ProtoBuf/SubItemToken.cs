namespace ProtoBuf
{
    /// <summary>
    /// Token used to represent a sub-message
    /// </summary>
    public struct SubItemToken
    {
        /// <summary>
        /// Only this assembly can create or read the value.
        /// </summary>
        internal readonly int value;
        internal SubItemToken(int value) { this.value = value; }
    }
}
