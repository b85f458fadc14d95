using UnityEngine;

/// <summary>
/// Hierarchy helpers of the in-game setup (layers, child search) and the user's own info.
/// </summary>
public partial class InGameInitializer : MonoBehaviour
{
	/// <summary>
	/// The user as the stage builds them: avatar is the model prefab of the user's character.
	/// </summary>
	public class InGameUserInfo
	{
		public string avatar;
	}

	/// <summary>
	/// The user's info for the current character (an empty avatar when the character has no data).
	/// </summary>
	public InGameUserInfo UserInfo
	{
		get
		{
			InGameUserInfo info = new InGameUserInfo();
			info.avatar = string.Empty;

			CharacterData_TorraLor characterinfo = DataManager.Instance.GetCharacterData(InGameData.CharItemInfo.Character.Code, 1);
			if (null != characterinfo)
				info.avatar = characterinfo.ModelPrefName;

			return info;
		}
	}

	/// <summary>
	/// Puts _go and everything under it on layer _layer.
	/// </summary>
	public void SetLayerRecursively(GameObject _go, int _layer)
	{
		if (null == _go)
			return;

		_go.layer = _layer;
		foreach (Transform child in _go.transform)
		{
			SetLayerRecursively(child.gameObject, _layer);
		}
	}

	/// <summary>
	/// The first transform named _name under _root (depth first, _root itself included), or null.
	/// </summary>
	public Transform FindChildByName(string _name, Transform _root)
	{
		if (null == _root)
			return null;

		if (_root.name == _name)
			return _root;

		foreach (Transform child in _root)
		{
			Transform found = FindChildByName(_name, child);
			if (null != found)
				return found;
		}
		return null;
	}
}
