using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the character models of the out-game screens when a screen lets go of them, one per
/// character, so the next screen showing that character takes the model back instead of
/// loading it again.
/// </summary>
public class CharRes_Pool_OutGame : MonoBehaviour
{
	public static CharRes_Pool_OutGame Instance;

	Dictionary<int, CharResInfo_OutGame> pool = new Dictionary<int, CharResInfo_OutGame>();

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Keeps _info's model, hidden under the pool, as the model of character _charCode. A model
	/// kept before for that character is destroyed.
	/// </summary>
	public void Push_CharRes(int _charCode, CharResInfo_OutGame _info)
	{
		CharResInfo_OutGame old;
		if (pool.TryGetValue(_charCode, out old) && old.CharModel != _info.CharModel)
			Destroy(old.CharModel);

		_info.CharModel.transform.parent = transform;
		_info.CharModel.SetActive(false);
		pool[_charCode] = _info;
	}

	/// <summary>
	/// Hands out the model kept for the character of _desc and forgets it, or null when none is
	/// kept. The model stays hidden and keeps the gear it wore; the caller shows it and changes
	/// the gear.
	/// </summary>
	public CharResInfo_OutGame Pull_CharRes(CharResInfo_OutGame _desc)
	{
		CharResInfo_OutGame info;
		if (!pool.TryGetValue(_desc.Character_Code, out info))
			return null;

		pool.Remove(_desc.Character_Code);
		info.CharModel.transform.parent = null;
		return info;
	}
}
