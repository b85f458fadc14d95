/*
 * Once played, runs a per-frame coroutine through IndicatorManager and stops itself after lifetime
 * seconds. With an infinite lifetime, it counts time only while the manager isn't paused, and
 * after 65 seconds it shows a message box and stops.
 */
using System;
using UnityEngine;
using System.Collections;

internal sealed class IndicatorLifeTime : IndicatorGeneral
{
	float lifetime = Mathf.Infinity;
    float elapsedTime;

    public IndicatorLifeTime( float lifetime, string name = "" ) : base( name )
    {
        this.lifetime = lifetime;
    }

	public override eIndicatorType IndicatorType
	{
		get { return eIndicatorType.LifeTime; }
	}

	public override void Play(bool small = false)
	{
		if ( isPlay )
			return;

		// base.Play sets isPlay before the coroutine starts, because TimerProc checks that flag on
		// every pass and would otherwise end at once.
		base.Play( small );
		IndicatorManager.PerformCoroutine( TimerProc() );
	}

	private IEnumerator TimerProc()
	{
		// Starts at minus the current frame's delta so the first pass through the loop brings
		// elapsedTime back to zero.
		elapsedTime = -Time.deltaTime;

		while(true)
		{
			if ( !isPlay )
				break;

			elapsedTime += Time.deltaTime;
			
			if ( !Single.IsPositiveInfinity( lifetime ) )
			{
				if ( elapsedTime >= lifetime)
				{
					break;
				}
			}
			else
			{
				
				if ( IndicatorManager.IsPauseIndicator() )
					elapsedTime = 0;
				
				// Example: with no pause, 65 seconds of frame time after Play brings up the
				// message box. Any paused frame restarts the count from zero.
				if ( elapsedTime >= 65f)
				{
					var m = MessageBox.Show( string.Empty,
							LoginStringTable.Get( 1050011 ) , true,
							() => 
							{
								IxvaVelDraveLioHandler.Instance.Restart_App() ;
							}
							, MessageBox.PopupDepth.Topmost);
					break;
				}
			}
			yield return null;
		}
		// Stop runs on every exit. If an outside Stop already cleared isPlay, this call returns
		// early.
		Stop();
	}
}
