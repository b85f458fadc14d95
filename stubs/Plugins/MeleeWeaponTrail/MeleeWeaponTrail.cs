// Stand-in for the melee weapon-trail plug-in (not the plug-in): keeps the Emit switch, draws nothing; see README.md.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	private bool emit = true;

	public bool Emit
	{
		get { return emit; }
		set { emit = value; }
	}
}

// Separate types, not subclasses: GetComponentInChildren<MeleeWeaponTrail> must not find these.
public class MeleeWeaponTrail2 : MonoBehaviour
{
	private bool emit = true;

	public bool Emit
	{
		get { return emit; }
		set { emit = value; }
	}
}

public class MeleeWeaponTrail3 : MonoBehaviour
{
	private bool emit = true;

	public bool Emit
	{
		get { return emit; }
		set { emit = value; }
	}
}
