/*
 * Common contract for indicators: identity, type, size flag, and Play/Stop.
 */
using UnityEngine;

public interface IIndicator
{
	string Name
	{
		get;
	}
		
	string GUID
	{
		get;
	}
			
	eIndicatorType IndicatorType
	{
		get;
	}
			
	bool Small
	{
		get;
	}

	void Play(bool Small = true);
    void Stop();
}
