using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The popup shown when a linked sign-in channel already holds another player: it offers the
/// player this device is signed in with and the one the channel holds.
/// </summary>
public class SocialCharacterSelectPopup
{
	public const string PrefabPath = "Prefabs/UI/SocialCharacterSelectPopup";

	private static SocialCharacterSelectPopup instance;

	public static SocialCharacterSelectPopup Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SocialCharacterSelectPopup();
			}
			return instance;
		}
	}

	private GameObject popup;

	public string CurrentPID { get; private set; }
	public string ChannelPlayerID { get; private set; }
	public NMChannel Channel { get; private set; }
	public List<NMChannelConnectOption> ConnectOptions { get; private set; }

	/// <summary>
	/// The popup's object, made hidden under the UI root on first use.
	/// </summary>
	public GameObject GetCharacterSelectPopup()
	{
		if (popup == null)
		{
			GameObject prefab = Resources.Load(PrefabPath) as GameObject;
			if (prefab == null)
			{
				return null;
			}

			popup = Object.Instantiate(prefab) as GameObject;
			popup.name = prefab.name;
			if (UIManager.Instance != null)
			{
				popup.transform.parent = UIManager.Instance.transform;
			}
			popup.transform.localPosition = Vector3.zero;
			popup.transform.localScale = Vector3.one;
			popup.SetActive(false);
		}

		return popup;
	}

	/// <summary>
	/// Clears what an earlier offer left in the popup.
	/// </summary>
	public void CreateCharacterSelectPopup()
	{
		CurrentPID = string.Empty;
		ChannelPlayerID = string.Empty;
		ConnectOptions = null;
		SetLabel("CurrentPlayer", string.Empty);
		SetLabel("ChannelPlayer", string.Empty);
	}

	public void InitUsereInfo(string currentPID, string channelPlayerID, NMChannel channel, NMChannel channelType, List<NMChannelConnectOption> connectOptions)
	{
		CurrentPID = currentPID;
		ChannelPlayerID = channelPlayerID;
		Channel = channel;
		ConnectOptions = connectOptions;

		SetLabel("CurrentPlayer", currentPID);
		SetLabel("ChannelPlayer", channelPlayerID);
	}

	private void SetLabel(string childName, string text)
	{
		if (popup == null) return;

		Transform child = popup.transform.FindChild(childName);
		if (child == null) return;

		UILabel label = child.GetComponent<UILabel>();
		if (label != null)
		{
			label.text = text;
		}
	}
}
