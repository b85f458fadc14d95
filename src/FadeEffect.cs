using UnityEngine;

/// <summary>
/// A fade effect component. src/ only holds one in a static slot (StaticHolders.FadeEffectSlot)
/// and calls none of its members.
/// </summary>
public class FadeEffect : MonoBehaviour
{
}
