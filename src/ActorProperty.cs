using System;
using UnityEngine;

/// <summary>
/// What every actor carries while in play: the HUD texts it shows, held weakly so the
/// ActiveUI pool can take them back.
/// </summary>
public class ActorProperty
{
	public WeakReference damageTextRef;
	public WeakReference healingTextRef;
	public WeakReference criticalTextRef;
}
