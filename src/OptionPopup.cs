using UnityEngine;

/// <summary>
/// The in-game option popup: sound and auto-attack toggles mirroring OptionManager.
/// </summary>
public class OptionPopup : MonoBehaviour
{
	public UIToggle BgmToggle;
	public UIToggle EffectToggle;
	public UIToggle AutoAttackToggle;

	/// <summary>
	/// Shows the current options again each time the popup opens.
	/// </summary>
	public void Reset()
	{
		OptionManager options = OptionManager.Instance;
		if (BgmToggle != null) BgmToggle.value = options.IsEnableBgmSound;
		if (EffectToggle != null) EffectToggle.value = options.IsEnableEffectSound;
		if (AutoAttackToggle != null) AutoAttackToggle.value = options.AutoAttack;
	}
}
