/*
 * Starts a normal PVP battle and turns the server's reply into a one-on-one match. A start call
 * stores or reuses the buff type codes in InGameData, clears any pending random buff, shows the
 * loading screen and sends the start request. OnBattleStartResponse reopens the ready popup for
 * clicks and handles each result code. On success it builds the opponent's WeaponSet from the
 * matched user, keeps the opponent's score and the potion count, and calls StartPVP. StartPVP
 * builds a PVP1vs1GameMode and enters the PVP stage.
 */
using System;
using UnityEngine;

public class BattleSystem
{
	private GameClient game;

	private static int NoItem;

	public long MyRanking { get; set; }

	public long MyScore { get; set; }

	/// <summary>
	/// Holds the matched opponent's score as text; OnBattleStartResponse sets it before the match
	/// starts.
	/// </summary>
	public string EnemyRanking { get; set; }


	public BattleSystem(GameClient game)
	{
		this.game = game;
	}

	/// <summary>
	/// Reuses the buff codes already held in InGameData slots 0 to 3, always sends ticket type 2,
	/// and sends the current mode's pending random buff if one is set.
	/// </summary>
	public void BattleStart()
	{
		// Stays -1 when no random buff is pending for this game mode, so the request carries -1 in
		// that slot.
		int num = -1;
		if (InGameData.RandomBuffItem[GlobalVar.GameMode] != null)
		{
			num = InGameData.RandomBuffItem[GlobalVar.GameMode].TypeCode;
		}
		// Consumes the pending random buff before the request is sent. A later call then reads
		// null here and sends -1.
		DummyDataManager.Instance.GameUser.m_nNormalBattle_RandomBuff_TypeCode = -1;
		InGameData.RandomBuffItem[GlobalVar.GameMode] = null;
		UIManager.Instance.Loading.Show(true);
		RequestBattleStart(2, InGameData.Buff_TypeCode[0].get(), InGameData.Buff_TypeCode[1].get(), InGameData.Buff_TypeCode[2].get(), InGameData.Buff_TypeCode[3].get(), num);
	}

	/// <summary>
	/// Writes all five codes into the InGameData slots first and then sends the values read back
	/// from them, so the request matches what is stored for the match.
	/// </summary>
	public void BattleStart(int tickettype, int attackBuff, int defenseBuff, int healthBuff, int autoSkillBuff, int randomBuffItem)
	{
		InGameData.Buff_TypeCode[0].set(attackBuff);
		InGameData.Buff_TypeCode[1].set(defenseBuff);
		InGameData.Buff_TypeCode[2].set(healthBuff);
		InGameData.Buff_TypeCode[3].set(autoSkillBuff);
		InGameData.Buff_TypeCode[4].set(randomBuffItem);
		DummyDataManager.Instance.GameUser.m_nNormalBattle_RandomBuff_TypeCode = -1;
		InGameData.RandomBuffItem[GlobalVar.GameMode] = null;
		UIManager.Instance.Loading.Show(true);
		RequestBattleStart(tickettype, InGameData.Buff_TypeCode[0].get(), InGameData.Buff_TypeCode[1].get(), InGameData.Buff_TypeCode[2].get(), InGameData.Buff_TypeCode[3].get(), InGameData.Buff_TypeCode[4].get());
	}

	/// <summary>
	/// Resets the loading map name when the manager exists, then sends the request with
	/// OnBattleStartResponse as the reply handler.
	/// </summary>
	private void RequestBattleStart(int tickettype, int bufitem1, int bufitem2, int bufitem3, int bufitem4, int randomBuffItem)
	{
		DummyDataManager dummyDataManager = DummyDataManager.Instance;
		if (dummyDataManager != null)
		{
			dummyDataManager.initloadingMapName();
		}
		HttpGameServer.RequestBattleStart(tickettype, bufitem1, bufitem2, bufitem3, bufitem4, randomBuffItem, new Action<HttpGameServer.ProtocolBattleStart.Res>(OnBattleStartResponse));
	}

	/// <summary>
	/// Called only on a successful reply. The game mode is switched to PVP before the
	/// PVP1vs1GameMode is built, and GoPVP runs last, once that mode is stored on the client.
	/// </summary>
	private void StartPVP(long gsn, string enemyUserID, FenretoRanking.ExtraInfo.WeaponSet enemy)
	{
		game.PushStage(UIStats.e_NULL);
		UIManager.Instance.ReadyPopupDestory();
		GlobalVar.GameMode = EGameMode.E_GM_PVP_1vs1;
		InGameData.EnemySpawnTotalCount = 0;
		PVP1vs1GameMode currentGameMode = new PVP1vs1GameMode(game)
		{
			Gsn = gsn,
			MatchKakaoUSN = enemyUserID,
			EnemyInfo1 = enemy,
			RealTime = false
		};
		game.pvpGameModeInfo = currentGameMode;
		InGameData.dungeonUniqueKey = gsn;
		// Spends one normal-battle life locally, and only after the server has accepted the start.
		DummyDataManager.Instance.GameUser.BattleNormalLife--;
		game.GoPVP();
	}

	/// <summary>
	/// Returns an empty string for any league that matches none of the four modes.
	/// </summary>
	public static string GetLeagueImageName(string league)
	{
		if (league == FenretoRanking.RankModeLOR)
		{
			return "Prefab/Image/League_Image/Emblem_Battleground_333_3";
		}
		if (league == FenretoRanking.RankModeLOA)
		{
			return "Prefab/Image/League_Image/Emblem_Battleground_444_3";
		}
		if (league == FenretoRanking.RankModeLAA)
		{
			return "Prefab/Image/League_Image/Emblem_Battleground_555_3";
		}
		if (league == FenretoRanking.RankModeLOS)
		{
			return "Prefab/Image/League_Image/Emblem_Battleground_666_3";
		}
		return string.Empty;
	}

	/// <summary>
	/// Copies the ranking record field by field: identity, combat power, and then, for the
	/// character and each equipment slot, the item code, the level and, for the equipment, its
	/// option data.
	/// </summary>
	public static FenretoRanking.ExtraInfo.WeaponSet GetWeaponSet(HttpGameServer.RankDataInfoOutput userInfo)
	{
		FenretoRanking.ExtraInfo.WeaponSet weaponSet = new FenretoRanking.ExtraInfo.WeaponSet();
		CCharacter myCurrentCharater = DummyDataManager.Instance.GetMyCurrentCharater();
		weaponSet.usn = userInfo.usn;
		weaponSet.n = userInfo.nickName;
		weaponSet.bp = userInfo.combatPower;
		weaponSet.cI = userInfo.characterItemCode;
		weaponSet.cL = userInfo.characterLv;
		weaponSet.wI = userInfo.weaponItemCode;
		weaponSet.wL = userInfo.weaponLv;
		weaponSet.WeaponOptionDataArray = userInfo.WeaponOptionDataArray;
		weaponSet.mI = userInfo.armorItemCode;
		weaponSet.mL = userInfo.armorLv;
		weaponSet.BodyOptionDataArray = userInfo.BodyOptionDataArray;
		weaponSet.hI = userInfo.helmetItemCode;
		weaponSet.hL = userInfo.helmetLv;
		weaponSet.HelmetOptionDataArray = userInfo.HelmetOptionDataArray;
		weaponSet.aI = userInfo.gloveItemCode;
		weaponSet.aL = userInfo.gloveLv;
		weaponSet.GlovesOptionDataArray = userInfo.GlovesOptionDataArray;
		weaponSet.bI = userInfo.bootsItemCode;
		weaponSet.bL = userInfo.bootsLv;
		weaponSet.ShoesOptionDataArray = userInfo.ShoesOptionDataArray;
		weaponSet.nI = userInfo.accessoryItemCode;
		weaponSet.nL = userInfo.accessoryLv;
		weaponSet.AccessoryOptionDataArray = userInfo.AccessoryOptionDataArray;
		return weaponSet;
	}

	private void OnBattleStartResponse(HttpGameServer.ProtocolBattleStart.Res res)
	{
		// Clears the click flag before any result is checked, so the ready popup can be clicked
		// again after every outcome, failures included.
		if (null != UIManager.Instance.GameReady.obj)
		{
			UIReadyPopup component = UIManager.Instance.GameReady.obj.GetComponent<UIReadyPopup>();
			component.GameStartClicked = false;
		}
		// A missing reply or a negative code only hides the loading screen, with no message.
		if (res == null || res.resultCode < 0)
		{
			UIManager.Instance.Loading.Show(false);
			return;
		}
		if (res.resultCode != 1)
		{
			if (res.resultCode == 10)
			{
				UIManager.Instance.Loading.Show(false);
				// Rebuilds the stage stack as main and then the PVP rank screen, so the back
				// button leads from the rank screen to main.
				MessageBox.Show(string.Empty, StringTable.Get(13369), true, delegate
				{
					GameClient.Instance.UIStage.Clear();
					GameClient.Instance.PushStage(UIStats.e_MAIN);
					GameClient.Instance.PushStage(UIStats.e_PVP_RANK);
					GameClient.Instance.CurrentStage = UIStats.e_PVP_RANK;
					UITopBar.Instance.IsBackButton(true);
					UIBackButton.Instance.SetStage(true, GameClient.Instance.CurrentStage);
				}, MessageBox.PopupDepth.RefPrefab);
				return;
			}
			if (res.resultCode == 6)
			{
				UIManager.Instance.Loading.Show(false);
				MessageBox.Show(string.Empty, StringTable.Get(13390), true, delegate
				{
					GameClient.Instance.UIStage.Clear();
					GameClient.Instance.UIStage.Push(UIStats.e_MAIN);
					GameClient.Instance.CurrentStage = UIStats.e_MAIN;
					UIBackButton.Instance.SetStage(true, UIStats.e_MAIN);
				}, MessageBox.PopupDepth.RefPrefab);
				return;
			}
			if (res.resultCode == 7)
			{
				UIManager.Instance.Loading.Show(false);
				MessageBox.Show(string.Empty, StringTable.Get(13401), true, delegate
				{
					GameClient.Instance.UIStage.Clear();
					GameClient.Instance.PushStage(UIStats.e_MAIN);
					GameClient.Instance.CurrentStage = UIStats.e_MAIN;
					UIBackButton.Instance.SetStage(true, UIStats.e_MAIN);
				}, MessageBox.PopupDepth.RefPrefab);
				return;
			}
			// Any other code that is not 1 just hides the loading screen.
			UIManager.Instance.Loading.Show(false);
			return;
		}
		GameCenterController.Instance.SubmitScoreAdventure(1);
		string text = res.matchUser.usn.ToString();
		FenretoRanking.ExtraInfo.WeaponSet weaponSet = BattleSystem.GetWeaponSet(res.matchUser);
		EnemyRanking = res.matchScore.ToString();
		DummyDataManager.Instance.GameUser.m_nDungeonPotion = res.hpPotion;
		StartPVP(res.gsn, text, weaponSet);
	}
}
