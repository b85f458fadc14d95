using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's popup box. Show builds a box object holding a title label, a message label and OK
/// and Cancel buttons (NGUI widgets), records its texts and callbacks, and keeps it open until a
/// button is pressed: OnOK/OnCancel close the box and then run the matching callback. A box with
/// no cancel callback has no Cancel button.
/// </summary>
public class MessageBox : MonoBehaviour
{
	/// <summary>
	/// Where the box sits: at the depth of its prefab, or above every other UI.
	/// </summary>
	public enum PopupDepth
	{
		RefPrefab,
		Topmost,
	}

	// Child object names.
	public const string TitleName = "Title";
	public const string MessageName = "Message";
	public const string OKName = "OK";
	public const string CancelName = "Cancel";
	public const string IconName = "Icon";

	static List<MessageBox> openBoxes = new List<MessageBox>();

	/// <summary>
	/// True while any box is open.
	/// </summary>
	public static bool isShow
	{
		get { return openBoxes.Count > 0; }
	}

	public string title;
	public string message;
	/// <summary>
	/// Whether the back button may answer the box.
	/// </summary>
	public bool useBackButton;
	public string okText;
	public string cancelText;
	public PopupDepth depth;
	public int depthOffset;
	public Action onOK;
	public Action onCancel;

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UIButton okButton;
	public UIButton cancelButton;

	bool closed;
	// The stage under a box the back key answers, current again once it closes.
	UIStats stageUnder;

	public static MessageBox Show(string title, string message, bool useBackButton)
	{
		return Create<MessageBox>(title, message, useBackButton, null, null, null, null, PopupDepth.RefPrefab, null, 0);
	}

	public static MessageBox Show(string title, string message, bool useBackButton, Action onOK)
	{
		return Create<MessageBox>(title, message, useBackButton, null, null, onOK, null, PopupDepth.RefPrefab, null, 0);
	}

	public static MessageBox Show(string title, string message, bool useBackButton, Action onOK, PopupDepth depth)
	{
		return Create<MessageBox>(title, message, useBackButton, null, null, onOK, null, depth, null, 0);
	}

	public static MessageBox Show(string title, string message, bool useBackButton, Action onOK, Action onCancel)
	{
		return Create<MessageBox>(title, message, useBackButton, null, null, onOK, onCancel, PopupDepth.RefPrefab, null, 0);
	}

	public static MessageBox Show(string title, string message, bool useBackButton, Action onOK, Action onCancel, PopupDepth depth)
	{
		return Create<MessageBox>(title, message, useBackButton, null, null, onOK, onCancel, depth, null, 0);
	}

	/// <summary>
	/// The box is put under parent, depthOffset above its prefab depth.
	/// </summary>
	public static MessageBox Show(string title, string message, bool useBackButton, Action onOK, Action onCancel, GameObject parent, int depthOffset = 0)
	{
		return Create<MessageBox>(title, message, useBackButton, null, null, onOK, onCancel, PopupDepth.RefPrefab, parent, depthOffset);
	}

	public static MessageBox Show(string title, string message, bool useBackButton, GameObject parent)
	{
		return Create<MessageBox>(title, message, useBackButton, null, null, null, null, PopupDepth.RefPrefab, parent, 0);
	}

	/// <summary>
	/// With okOnly the box has only its OK button.
	/// </summary>
	public static MessageBox Show(string title, string message, bool useBackButton, bool okOnly, Action onOK, PopupDepth depth)
	{
		MessageBox box = Create<MessageBox>(title, message, useBackButton, null, null, onOK, null, depth, null, 0);
		if (okOnly && box.cancelButton != null)
			box.cancelButton.gameObject.SetActive(false);
		return box;
	}

	public static MessageBox Show(string title, string message, bool useBackButton, string okText, Action onOK, PopupDepth depth = PopupDepth.RefPrefab)
	{
		return Create<MessageBox>(title, message, useBackButton, okText, null, onOK, null, depth, null, 0);
	}

	public static MessageBox Show(string title, string message, bool useBackButton, string okText, string cancelText, Action onOK, Action onCancel, PopupDepth depth = PopupDepth.RefPrefab)
	{
		return Create<MessageBox>(title, message, useBackButton, okText, cancelText, onOK, onCancel, depth, null, 0);
	}

	/// <summary>
	/// A reward box: besides the message it shows the reward's icon (atlasImageName, may be
	/// null), a label with itemText and a second label for a note, which starts hidden.
	/// </summary>
	public static MessageBox ShowReward(string title, string message, bool useBackButton, string atlasImageName, string itemText, bool okOnly, Action onOK, PopupDepth depth)
	{
		MessageBox box = Show(title, message, useBackButton, okOnly, onOK, depth);

		UISprite icon = box.AddChild(IconName).AddComponent<UISprite>();
		icon.spriteName = atlasImageName;
		icon.gameObject.SetActive(!string.IsNullOrEmpty(atlasImageName));

		UILabel itemLabel = box.AddChild(PDefine.InGamePauseResultItemName).AddComponent<UILabel>();
		itemLabel.text = itemText;

		UILabel noteLabel = box.AddChild(PDefine.AchievementInfomationRewardTitle).AddComponent<UILabel>();
		noteLabel.gameObject.SetActive(false);
		return box;
	}

	/// <summary>
	/// Writes a PVP match result line to the log.
	/// </summary>
	public static void SetErrorLog(int track, string item_name, string icon_name, int winstreak_count, int winstreak_point, int gain_point, int total_point)
	{
		Debug.Log(string.Format("track={0} item_name={1} icon_name={2} winstreak_count={3} winstreak_point={4} gain_point={5} total_point={6}",
			track, item_name, icon_name, winstreak_count, winstreak_point, gain_point, total_point));
	}

	protected static T Create<T>(string title, string message, bool useBackButton, string okText, string cancelText,
		Action onOK, Action onCancel, PopupDepth depth, GameObject parent, int depthOffset) where T : MessageBox
	{
		GameObject go = new GameObject(typeof(T).Name);
		if (parent != null)
			go.transform.parent = parent.transform;

		T box = go.AddComponent<T>();
		box.title = title;
		box.message = message;
		box.useBackButton = useBackButton;
		box.okText = okText;
		box.cancelText = cancelText;
		box.onOK = onOK;
		box.onCancel = onCancel;
		box.depth = depth;
		box.depthOffset = depthOffset;

		box.titleLabel = box.AddChild(TitleName).AddComponent<UILabel>();
		box.titleLabel.text = title;
		box.messageLabel = box.AddChild(MessageName).AddComponent<UILabel>();
		box.messageLabel.text = message;

		box.okButton = box.AddButton(OKName, okText, box.OnOK);
		box.cancelButton = box.AddButton(CancelName, cancelText, box.OnCancel);
		box.cancelButton.gameObject.SetActive(onCancel != null || cancelText != null);

		openBoxes.Add(box);
		// The UI registry's message box handle names the open box; the back button answers it.
		if (UIManager.Instance != null)
			UIManager.Instance.Message_Box.obj = go;
		// A box the back key answers is the current stage while it is open: the back key presses
		// its OK when it has no Cancel, else its Cancel (UIBackButton, e_MESSAGE_POPUP).
		if (useBackButton && GameClient.Instance != null)
		{
			box.stageUnder = GameClient.Instance.CurrentStage;
			GameClient.Instance.CurrentStage = UIStats.e_MESSAGE_POPUP;
			GameClient.Instance.isMsgCurType = !box.cancelButton.gameObject.activeSelf;
		}
		return box;
	}

	GameObject AddChild(string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = transform;
		return child;
	}

	UIButton AddButton(string name, string text, EventDelegate.Callback onClick)
	{
		GameObject child = AddChild(name);
		UILabel label = child.AddComponent<UILabel>();
		label.text = text;
		UIButton button = child.AddComponent<UIButton>();
		EventDelegate.Set(button.onClick, onClick);
		return button;
	}

	/// <summary>
	/// The OK button: closes the box, then runs the OK callback.
	/// </summary>
	public void OnOK()
	{
		if (closed)
			return;
		Close();
		if (onOK != null)
			onOK();
	}

	/// <summary>
	/// The Cancel button: closes the box, then runs the cancel callback.
	/// </summary>
	public void OnCancel()
	{
		if (closed)
			return;
		Close();
		if (onCancel != null)
			onCancel();
	}

	void Close()
	{
		closed = true;
		if (useBackButton && GameClient.Instance != null && GameClient.Instance.CurrentStage == UIStats.e_MESSAGE_POPUP)
			GameClient.Instance.CurrentStage = stageUnder;
		Forget();
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		Forget();
	}

	void Forget()
	{
		openBoxes.Remove(this);
		if (UIManager.Instance != null && UIManager.Instance.Message_Box.obj == gameObject)
			UIManager.Instance.Message_Box.obj = openBoxes.Count > 0 ? openBoxes[openBoxes.Count - 1].gameObject : null;
	}
}
