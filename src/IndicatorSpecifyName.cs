/*
 * Reference-counted indicator: the first Play registers it, and the Stop that brings the count
 * back to zero removes it.
 */
using UnityEngine;

internal sealed class IndicatorSpecifyName : IndicatorGeneral
{
	int refCount = 0;

	public IndicatorSpecifyName( string name = "" ) : base( name )
	{
	}

	public override eIndicatorType IndicatorType
	{
		get { return eIndicatorType.SpecifyName; }
	}

	public override void Play(bool small = false)
	{
		int c;
		// Example: Play, Play, Stop leaves refCount at 1, so the indicator stays shown.
		if ( ( c = refCount++ ) == 0 )
		{
			base.Play(small);
		}
	}
	public override void Stop()
	{
		if ( refCount > 0 )
		{
			int c;
			if ( ( c = --refCount ) == 0 )
			{
				base.Stop();
			}
		}
	}
}
