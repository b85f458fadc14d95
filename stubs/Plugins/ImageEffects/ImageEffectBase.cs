// Stand-in for the engine's image-effects package (not the package): no rendering; see README.md.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
}
