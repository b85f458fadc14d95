using UnityEngine;

/// <summary>
/// The heroes' voice sets, one for each hero in character index order.
/// </summary>
public class CharacterVoiceSet : MonoBehaviour
{
	public CharacterVoiceData[] SoundSet;
}
