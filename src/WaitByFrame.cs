using System.Collections;
using UnityEngine;

/// <summary>
/// Yielded from a coroutine, it holds the coroutine for one frame: the coroutine goes on in the
/// next frame's update.
/// </summary>
public class WaitByFrame : IEnumerator
{
	int frameLeft = 1;

	public object Current { get { return null; } }

	public bool MoveNext()
	{
		if (frameLeft <= 0)
			return false;

		frameLeft--;
		return true;
	}

	public void Reset()
	{
		frameLeft = 1;
	}
}
