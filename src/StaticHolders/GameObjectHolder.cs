/*
 * One static GameObject slot; it reads null until some code assigns it.
 */
namespace StaticHolders
{
    sealed class GameObjectHolder
    {
        internal static UnityEngine.GameObject Instance;
    }
}
