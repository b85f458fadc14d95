/*
 * An empty MonoBehaviour with no members of its own.
 */
using UnityEngine;

using Util;


public class UIPVP_Ready : MonoBehaviour
{

}
