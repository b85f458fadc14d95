/*
 * Start calls Init, but every method body is empty, so nothing happens.
 */
using UnityEngine;

public class UIPVPInvitePopup : MonoBehaviour
{
	void Awake()
	{
	}

	void Start()
	{
		Init();
	}

	void Init()
	{
	}

	void InitTemp()
	{
	}
}
