using System;

namespace GameL
{
	/// <summary>
	/// The login scene's popup box: the game's MessageBox under the login namespace, answering its
	/// own type.
	/// </summary>
	public class MessageBox : global::MessageBox
	{
		public static new MessageBox Show(string title, string message, bool useBackButton, Action onOK, PopupDepth depth)
		{
			return Create<MessageBox>(title, message, useBackButton, null, null, onOK, null, depth, null, 0);
		}

		public static new MessageBox Show(string title, string message, bool useBackButton, string okText, string cancelText, Action onOK, Action onCancel, PopupDepth depth = PopupDepth.RefPrefab)
		{
			return Create<MessageBox>(title, message, useBackButton, okText, cancelText, onOK, onCancel, depth, null, 0);
		}
	}
}
