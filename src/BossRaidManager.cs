using System;

/// <summary>
/// State of the boss raid: the raid picked to enter, the helpers put in the four member slots,
/// the damage each fighter dealt, the raid timer and clear flag, and a newly found raid to
/// announce.
/// </summary>
public class BossRaidManager
{
	public const int MemberSlotCount = 4;

	// The player and the four helpers.
	public const int DamageSlotCount = MemberSlotCount + 1;

	public class DamageInfo
	{
		public long usn;
		public int damage;
	}

	public HttpGameServer.BossRaidInfo SelectBossRaidInfo;
	public HttpGameServer.BossRaidInfo NewBossRaid;

	public int BossHP;
	public bool EnableTimer;
	public bool IsBossRaidClear;

	private DamageInfo[] damageInfos = NewDamageInfos();

	// For each member slot the index into the helper array given to InitializeMemberSlot, or -1.
	private int[] memberSlots = new int[MemberSlotCount] { -1, -1, -1, -1 };

	public DamageInfo[] DamageInfos
	{
		get { return damageInfos; }
	}

	private static DamageInfo[] NewDamageInfos()
	{
		DamageInfo[] infos = new DamageInfo[DamageSlotCount];
		for (int i = 0; i < infos.Length; i++)
			infos[i] = new DamageInfo();
		return infos;
	}

	/// <summary>
	/// Puts the first helpers of the list into the member slots; slots past the list stay empty.
	/// </summary>
	public void InitializeMemberSlot(HelperInfo[] helpers)
	{
		for (int i = 0; i < MemberSlotCount; i++)
			memberSlots[i] = (helpers != null && i < helpers.Length) ? i : -1;
	}

	/// <summary>
	/// Puts helper helperIndex (or -1 for none) into a member slot.
	/// </summary>
	public void SetMemberSlot(int slot, int helperIndex)
	{
		memberSlots[slot] = helperIndex;
	}

	public bool IsMemberSlotEmpty(int slot)
	{
		return memberSlots[slot] < 0;
	}

	public int GetHelperIndex(int slot)
	{
		return memberSlots[slot];
	}

	/// <summary>
	/// A new raid starts: no damage dealt yet, not cleared, the player in the first damage slot
	/// and the entered helpers in the next ones.
	/// </summary>
	public void StartBossRaid()
	{
		damageInfos = NewDamageInfos();
		IsBossRaidClear = false;
		EnableTimer = false;

		damageInfos[0].usn = DummyDataManager.Instance.GameUser.m_GameUsn;
		for (int i = 0; i < InGameData.listFriendsEquip.Count && i + 1 < DamageSlotCount; i++)
			damageInfos[i + 1].usn = InGameData.listFriendsEquip[i].FriendUSN;
	}

	/// <summary>
	/// Adds damage dealt to the boss by the fighter usn. A fighter not yet listed takes the first
	/// free slot; with no slot free the damage is not recorded.
	/// </summary>
	public void SetDamageInfo(long usn, int damage)
	{
		DamageInfo free = null;
		for (int i = 0; i < damageInfos.Length; i++)
		{
			if (damageInfos[i].usn == usn)
			{
				damageInfos[i].damage += damage;
				return;
			}
			if (free == null && damageInfos[i].usn <= 0)
				free = damageInfos[i];
		}

		if (free != null)
		{
			free.usn = usn;
			free.damage = damage;
		}
	}

	public DamageInfo GetPlayerDamageInfo()
	{
		long myUsn = DummyDataManager.Instance.GameUser.m_GameUsn;
		for (int i = 0; i < damageInfos.Length; i++)
		{
			if (damageInfos[i].usn == myUsn)
				return damageInfos[i];
		}
		return null;
	}

	public RaidBossData GetSelectRaidBossData()
	{
		if (SelectBossRaidInfo == null)
			return null;
		return DataManager.Instance.GetRaidBossInfo(SelectBossRaidInfo.bossCode);
	}

	public int GetSelectBossRaidDifficulty()
	{
		if (SelectBossRaidInfo == null)
			return 0;
		return SelectBossRaidInfo.difficulty;
	}

	/// <summary>
	/// Announces a raid found at the end of a stage, once.
	/// </summary>
	public void ShowBossRaidDiscoveryPopup()
	{
		if (NewBossRaid == null)
			return;

		int bossCode = NewBossRaid.bossCode;
		NewBossRaid = null;

		UIManager.Instance.BossRaidDiscovery.Show(true);
		BossRaidDiscoveryPopup popup = UIManager.Instance.BossRaidDiscovery.obj.GetComponent<BossRaidDiscoveryPopup>();
		if (popup == null)
			return;

		UIBackButton.Instance.SetCurStage(UIStats.e_BOSSRAID_DISCOVERY);
		popup.Show(bossCode);
	}
}
