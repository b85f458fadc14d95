using System;
using UnityEngine;

/// <summary>
/// The player's settings: sound, notices, resolution, camera distance and auto attack, and the
/// text language. InGameSave keeps them in PlayerPrefs. The account actions of the options popup
/// (logout, withdrawal, copy of the player id) go through here to the sign-in handler.
/// </summary>
public class OptionManager
{
	static OptionManager instance;

	public static OptionManager Instance
	{
		get
		{
			if (instance == null)
				instance = new OptionManager();
			return instance;
		}
	}

	/// <summary>
	/// The language of the texts.
	/// </summary>
	public static eLocalLanguage LocalLanguage = eLocalLanguage.KOREAN;

	const string LanguageKey = "LocalLanguage";

	/// <summary>
	/// Reads the saved text language; Korean when none is saved.
	/// </summary>
	public static void Initialize_Language()
	{
		LocalLanguage = (eLocalLanguage)PlayerPrefs.GetInt(LanguageKey, (int)eLocalLanguage.KOREAN);
	}

	public bool _isEnabledEffect = true;
	public bool _isEnabledBgm = true;
	public bool _isEnabledKaKaoAlert = true;

	public bool IsEnableEffectSound
	{
		get { return _isEnabledEffect; }
	}

	public bool IsEnableBgmSound
	{
		get { return _isEnabledBgm; }
	}

	public bool IsEnableKaKaoAlert
	{
		get { return _isEnabledKaKaoAlert; }
	}

	public ResolutionState CurrentRes = ResolutionState.Resolution_High;

	/// <summary>
	/// Whether the player attacks by himself; follows InGameData.AutoPlay.
	/// </summary>
	public bool AutoAttack;

	/// <summary>
	/// Runs when a social account is connected or disconnected.
	/// </summary>
	public Action onConnectChanged;

	/// <summary>
	/// The text last copied for the player (the player id).
	/// </summary>
	public string ClipBoardText = string.Empty;

	/// <summary>
	/// The community page the cafe button opens; nothing is opened while it is empty.
	/// </summary>
	public string CafeURL = string.Empty;

	public void SetBgmEnable(bool enable)
	{
		_isEnabledBgm = enable;
	}

	public void SetEffectEnable(bool enable)
	{
		_isEnabledEffect = enable;
	}

	public void SetResolutionState(ResolutionState state)
	{
		CurrentRes = state;
	}

	/// <summary>
	/// The camera distance chosen for story and daily adventure.
	/// </summary>
	public PlayerMoveController.CameraMoveWork GetEnumCameraOption()
	{
		return PlayerMoveController.commonCamera;
	}

	/// <summary>
	/// The next camera distance of the camera button: Dynamic, Near, Middle, Far, then Dynamic again.
	/// </summary>
	public void nextCameraState()
	{
		switch (PlayerMoveController.commonCamera)
		{
			case PlayerMoveController.CameraMoveWork.Dynamic:
				PlayerMoveController.commonCamera = PlayerMoveController.CameraMoveWork.NearDistance;
				break;
			case PlayerMoveController.CameraMoveWork.NearDistance:
				PlayerMoveController.commonCamera = PlayerMoveController.CameraMoveWork.MiddleDistance;
				break;
			case PlayerMoveController.CameraMoveWork.MiddleDistance:
				PlayerMoveController.commonCamera = PlayerMoveController.CameraMoveWork.FarDistance;
				break;
			default:
				PlayerMoveController.commonCamera = PlayerMoveController.CameraMoveWork.Dynamic;
				break;
		}
	}

	/// <summary>
	/// Applies the chosen camera distance to the players' move controllers at once.
	/// </summary>
	public void SetCameraDirection()
	{
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(PlayerMoveController)))
		{
			PlayerMoveController moveCtrl = (PlayerMoveController)found;
			moveCtrl.currentCamera = moveCtrl.DecideInGameCamera();
		}
	}

	public void ChangeAutoAttack()
	{
		AutoAttack = InGameData.AutoPlay;
	}

	public void callbackConnect()
	{
		if (onConnectChanged != null)
			onConnectChanged();
	}

	/// <summary>
	/// The answer of a logout: a done logout resets the session and goes back to the login.
	/// </summary>
	public void LogoutCallback(bool success, string code, string message)
	{
		Debug.Log("[OptionManager] logout " + success + " " + code + " " + message);
		if (success)
			IxvaVelDraveLioHandler.Instance.Restart_Reset();
	}

	/// <summary>
	/// Leaves the game for good: the session is reset and the app starts again.
	/// </summary>
	public void GameWithdrawal()
	{
		IxvaVelDraveLioHandler.Instance.GameWithdrawal();
		IxvaVelDraveLioHandler.Instance.Restart_App();
	}

	/// <summary>
	/// Copies the player id for the player.
	/// </summary>
	public void GetTextClipBoard()
	{
		ClipBoardText = IxvaVelDraveLioHandler.Instance.GetPID();
	}

	public void CafeLink()
	{
		if (!string.IsNullOrEmpty(CafeURL))
			Application.OpenURL(CafeURL);
	}
}
