// Stand-in for the Unity engine (not the engine): see README.md.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	public enum ThreadPriority
	{
		Low = 0
	}

	public enum NetworkReachability
	{
		ReachableViaLocalAreaNetwork = 2
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>
	/// Only some of Unity's key codes are here, each with the same number Unity gives it.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		A = 97,
		D = 100,
		L = 108,
		M = 109,
		P = 112,
		S = 115,
		W = 119,
		X = 120,
		RightShift = 303,
		LeftShift = 304
	}
}
