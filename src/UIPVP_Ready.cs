using UnityEngine;

using UISystem;
using Util;


public class UIPVP_Ready : MonoBehaviour
{

}
