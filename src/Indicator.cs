/*
 * Abstract base for indicators. Each instance gets a fresh GUID and a name, which defaults to
 * "Indicator" when empty, and it keeps the small and isPlay state that subclasses set. Disposal,
 * whether explicit or from the finalizer, runs once and calls the subclass Stop.
 */
using System;
using UnityEngine;

abstract internal class Indicator : IDisposable, IIndicator
{
	private string guid	= string.Empty;
	private string name	= string.Empty;

	protected bool small;
	protected bool isPlay;
	protected bool _disposed;

	protected Indicator( string name = "" )
	{
		guid = Guid.NewGuid().ToString();
		if ( name.Length == 0 )
		{
			this.name = "Indicator";
		}
		else
		{
			this.name = name;
		}
	}

	// IIndicator
	public string Name
	{
		get { return name; }
	}

	public string GUID 
	{
		get { return guid; }
	}

	public abstract eIndicatorType IndicatorType
	{
		get;
	}

	public bool Small
	{
		get { return small; }
	}

	public abstract void Play(bool Small = true);
	public abstract void Stop();

	public virtual bool IsPlay()
	{
		return isPlay;
	}

	~Indicator()
	{
		Dispose( false );
	}

	public void Dispose()
	{ 
	
			Dispose( true );
			// Suppressing finalization keeps ~Indicator from calling Dispose(false) a second time
			// after an explicit Dispose.
			GC.SuppressFinalize(this);
	}

  	virtual protected void Dispose( bool disposing )
	{
		if(!_disposed)
		{
			_disposed = true;
			Stop();
			if ( disposing )
			{
			}
		}
	}
}
