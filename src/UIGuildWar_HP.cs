using UnityEngine;

/// <summary>
/// The HP bar over a fighter in the guild war: level and name, and the fill of the HP left. It
/// follows Player_Trans.
/// </summary>
public class UIGuildWar_HP : MonoBehaviour
{
	public Transform Player_Trans;

	public UILabel levelLabel;
	public UILabel nameLabel;
	public UISprite hpBar;

	public void ReSet_Datas(int level, string nickName)
	{
		if (null != levelLabel)
			levelLabel.text = "Lv." + level;
		if (null != nameLabel)
			nameLabel.text = nickName;
		if (null != hpBar)
			hpBar.fillAmount = 1.0f;
		gameObject.SetActive(true);
	}

	public void SetHP(int hp, int originHP)
	{
		if (null == hpBar || originHP <= 0)
			return;
		hpBar.fillAmount = Mathf.Clamp01((float)hp / (float)originHP);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
