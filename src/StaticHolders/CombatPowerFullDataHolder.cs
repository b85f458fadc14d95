namespace StaticHolders
{
    /// <summary>
    /// The empty stat sheet SmithyCompareStat shows for an item of no equipment kind.
    /// </summary>
    sealed class CombatPowerFullDataHolder
    {
        internal static CombatPowerFullData Instance = new CombatPowerFullData();
    }
}
