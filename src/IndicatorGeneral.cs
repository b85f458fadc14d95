/*
 * Registers itself with IndicatorManager on Play and removes itself on Stop. The isPlay checks
 * make repeated Play or Stop calls do nothing.
 */
using UnityEngine;

internal class IndicatorGeneral : Indicator
{
  public IndicatorGeneral( string name = "" ) : base( name )
	{
	}

	public override eIndicatorType IndicatorType
	{
		get { return eIndicatorType.General; }
	}

	public override void Play(bool small = false)
	{
		if ( isPlay )
			return;

		isPlay = true;
		this.small = small;
		IndicatorManager.AddIndicator( this );
	}

	public override void Stop()
	{
		if ( !isPlay )
			return;

		isPlay = false;
		IndicatorManager.DelIndicator( this );
	}
}
