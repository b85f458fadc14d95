using UnityEngine;

/// <summary>
/// The buff shop of the ready screens: four buffs bought for the next battle (attack, defence,
/// health, auto skill; DataManager.UserBuybuffData 0 to 3). Choosing a buff takes its price from
/// the wallet at once; InitChangeMoney gives back what the chosen buffs took and clears them.
/// It also holds the join-reward and advice lists shown over the ready screens.
/// </summary>
public class EnchantBuffPopup : MonoBehaviour
{
	public bool attackBuffValue = false;
	public bool defenceBuffValue = false;
	public bool healthBuffValue = false;
	public bool autoSkillBuffValue = false;

	public GameObject JoinRewardListWindow_PVP;
	public GameObject JoinRewardListWindow_GuildWar;
	public GameObject AdviceList;

	/// <summary>
	/// The buff buttons (0 attack, 1 defence, 2 health, 3 auto skill).
	/// </summary>
	public void ToggleBuff(int index)
	{
		bool chosen = !GetBuff(index);
		BuffData_TorraLor data = DataManager.Instance.UserBuybuffData[index];
		int price = chosen ? -data.Price : data.Price;

		if (chosen && !CanPay(data.SaleType, data.Price))
		{
			NotEnoughBox.Show(data.SaleType, null, StringTable.Get(eText.InsufficientItem), true);
			return;
		}

		ChangeMoney(data.SaleType, price);
		SetBuff(index, chosen);
	}

	/// <summary>
	/// Undoes the buffs chosen so far: their prices go back to the wallet.
	/// </summary>
	public void InitChangeMoney()
	{
		for (int i = 0; i < 4; ++i)
		{
			if (GetBuff(i))
			{
				BuffData_TorraLor data = DataManager.Instance.UserBuybuffData[i];
				ChangeMoney(data.SaleType, data.Price);
				SetBuff(i, false);
			}
		}
	}

	public void CloseJoinRewardListWindow_PVP()
	{
		if (JoinRewardListWindow_PVP != null) JoinRewardListWindow_PVP.SetActive(false);
	}

	public void CloseJoinRewardListWindow_GuildWar()
	{
		if (JoinRewardListWindow_GuildWar != null) JoinRewardListWindow_GuildWar.SetActive(false);
	}

	public void OnCloseAdviceList(MessageArg _arg)
	{
		if (AdviceList != null) AdviceList.SetActive(false);
	}

	private bool GetBuff(int index)
	{
		switch (index)
		{
			case 0: return attackBuffValue;
			case 1: return defenceBuffValue;
			case 2: return healthBuffValue;
			case 3: return autoSkillBuffValue;
		}
		return false;
	}

	private void SetBuff(int index, bool value)
	{
		switch (index)
		{
			case 0: attackBuffValue = value; break;
			case 1: defenceBuffValue = value; break;
			case 2: healthBuffValue = value; break;
			case 3: autoSkillBuffValue = value; break;
		}
	}

	private static bool CanPay(eSaleType type, int price)
	{
		switch (type)
		{
			case eSaleType.Gold: return UIShopManager.Instance.IsEnoughGold(price);
			case eSaleType.Crystal: return UIShopManager.Instance.IsEnoughCrystal(price);
		}
		return true;
	}

	private static void ChangeMoney(eSaleType type, int amount)
	{
		CGamer user = DummyDataManager.Instance.GameUser;
		switch (type)
		{
			case eSaleType.Gold:
				user.m_nGold += amount;
				if (UITopBar.Instance != null) UITopBar.Instance.UpdateGoldLabel(user.m_nGold);
				break;
			case eSaleType.Crystal:
				user.m_nCrystal += amount;
				if (UITopBar.Instance != null) UITopBar.Instance.UpdateCrystalLabel(user.m_nCrystal);
				break;
		}
	}
}
