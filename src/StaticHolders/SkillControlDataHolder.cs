/*
 * One static SkillControlData slot; it reads null until some code assigns it.
 */
namespace StaticHolders
{
    sealed class SkillControlDataHolder
    {
        internal static SkillControlData Instance;
    }
}
