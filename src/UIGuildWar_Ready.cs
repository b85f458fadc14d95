using UnityEngine;

/// <summary>
/// The guild war ready screen: the shared buff popup and the member edit window.
/// </summary>
public class UIGuildWar_Ready : MonoBehaviour
{
	public EnchantBuffPopup enchantBuffPopup;

	// The member edit window; isMemberModifyWindow is true while it is open.
	public GameObject memberModifyWindow;
	public bool isMemberModifyWindow;

	private void Start()
	{
		UIManager.Instance.EnchantBuffPopup.Show(true);
		enchantBuffPopup = UIManager.Instance.EnchantBuffPopup.obj.GetComponent<EnchantBuffPopup>();
	}

	public void CloseMemberModifyWindow()
	{
		if (null != memberModifyWindow)
			memberModifyWindow.SetActive(false);
	}
}
