using System;
using UnityEngine;

/// <summary>
/// The platform's popups.
/// </summary>
public class IxvaVelFenretoPopupHandler
{
	private static IxvaVelFenretoPopupHandler instance;

	public static IxvaVelFenretoPopupHandler Instance
	{
		get
		{
			if (instance == null)
				instance = new IxvaVelFenretoPopupHandler();
			return instance;
		}
	}

	/// <summary>
	/// Asks whether to quit; confirming quits the app, then onExit (if any) is called.
	/// </summary>
	public void ShowExit(Action onExit)
	{
		MessageBox.Show(null, StringTable.Get("STR_EXIT_CONFIRM"), true, () =>
		{
			if (onExit != null)
				onExit();
			Application.Quit();
		}, MessageBox.PopupDepth.RefPrefab);
	}
}
