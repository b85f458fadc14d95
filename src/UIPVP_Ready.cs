using UnityEngine;

using UISystem;
using Util;
using Pathfinding.ClipperLib;


public class UIPVP_Ready : MonoBehaviour
{

}
