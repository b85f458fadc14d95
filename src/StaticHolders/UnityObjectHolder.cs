namespace StaticHolders
{
    /// <summary>
    /// Holds the empty engine object the code compares against (never assigned, so both read as
    /// null).
    /// </summary>
    sealed class UnityObjectHolder
    {
        internal static UnityEngine.Object UnityObject;
        internal static UnityEngine.Object NullValue;
    }
}
