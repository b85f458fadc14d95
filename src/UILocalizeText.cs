using UnityEngine;

/// <summary>
/// Shows the StringTable text of a key on the label of its object. Setting Auto_KeyChange
/// changes the key and the text at once.
/// </summary>
public class UILocalizeText : MonoBehaviour
{
	[SerializeField] string key;

	public string Auto_KeyChange
	{
		get { return key; }
		set
		{
			key = value;
			Apply();
		}
	}

	void OnEnable()
	{
		Apply();
	}

	void Apply()
	{
		if (string.IsNullOrEmpty(key))
			return;
		UILabel label = GetComponent<UILabel>();
		if (label != null)
			label.text = StringTable.Get(key);
	}
}
