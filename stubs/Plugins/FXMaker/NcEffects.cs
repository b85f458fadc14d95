// Stand-in for the FX Maker effect components (not the plug-in): src/ names only these types; see README.md.
using UnityEngine;

public class NcCurveAnimation : MonoBehaviour
{
}

public class NcSpriteFactory : MonoBehaviour
{
	public class NcFrameInfo
	{
	}
}
