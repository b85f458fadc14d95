/*
 * Start calls Init, whose body is empty, so the component does nothing.
 */
using UnityEngine;

using Util;

public class UIPVPLoadingPage : MonoBehaviour
{
	void Start()
	{
		Init();
	}

	void Init()
	{
	}
}
