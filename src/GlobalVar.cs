using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's shared state and constants: the version and server of the build, the node names of
/// the app config, the current game mode and the flags of a run, the wallet and stock caps, the
/// grade colours and the names of the result popup's objects.
/// </summary>
public static class GlobalVar
{
	#region Build and config

	public static string GameVersion = NativeUtils.GetVersion();
	public static string CURRENT_SERVER = NativeUtils.GetServerType();
	public static string Config_URL = string.Empty;

	// Node and attribute names of the app config xml: <AppConfig><ContentsOnOff><Coupon enable="true"/>...
	public const string APPCONFIG_ROOT_NODE_ID = "AppConfig";
	public const string APPCONFIG_CONTENTS_ONOFF_ID = "ContentsOnOff";
	public const string APPCONFIG_USERREVIEW_ID = "UserReview";
	public const string APPCONFIG_ENABLE_ID = "enable";
	public const string TRUE_STRING = "true";

	public const string APPCONFIG_CONTENTS_ONOFF_ADVENTURE_ID = "Adventure";
	public const string APPCONFIG_CONTENTS_ONOFF_BOSSRAID_ID = "BossRaid";
	public const string APPCONFIG_CONTENTS_ONOFF_COUPON_ID = "Coupon";
	public const string APPCONFIG_CONTENTS_ONOFF_CRYSTALTAB_ID = "CrystalTab";
	public const string APPCONFIG_CONTENTS_ONOFF_DAILYADVENTURE_ID = "DailyAdventure";
	public const string APPCONFIG_CONTENTS_ONOFF_ERROCODE_ID = "ErrorCode";
	public const string APPCONFIG_CONTENTS_ONOFF_FACEBOOKFRIEND_ID = "FacebookFriend";
	public const string APPCONFIG_CONTENTS_ONOFF_FRIENDSHIPSEND_ID = "FriendShipSend";
	public const string APPCONFIG_CONTENTS_ONOFF_GUILD_ID = "Guild";
	public const string APPCONFIG_CONTENTS_ONOFF_MONTHFIRSTPACKAGE_ID = "MonthFirstPackage";
	public const string APPCONFIG_CONTENTS_ONOFF_PERIODBMPACKAGE_ID = "PeriodBMPackage";
	public const string APPCONFIG_CONTENTS_ONOFF_PVP_ID = "PvP";
	public const string APPCONFIG_CONTENTS_ONOFF_QUEST_ID = "Quest";
	public const string APPCONFIG_CONTENTS_ONOFF_RANDOMPACKAGE_ID = "RandomPackage";
	public const string APPCONFIG_CONTENTS_ONOFF_REVIEW_ID = "Review";
	public const string APPCONFIG_CONTENTS_ONOFF_SMITHY_ID = "Smithy";
	public const string APPCONFIG_CONTENTS_ONOFF_SNSCONNECT_ID = "SNSConnect";
	public const string APPCONFIG_CONTENTS_ONOFF_TICKEVENT_ID = "TicketEvent";
	public const string APPCONFIG_CONTENTS_ONOFF_WARNINGMESSAGEFORGUESTUSER_ID = "WarningMessageForGuestUser";
	public const string APPCONFIG_CONTENTS_ONOFF_CHINESE_ID = "Chinese";
	public const string APPCONFIG_CONTENTS_ONOFF_ENGLISH_ID = "English";
	public const string APPCONFIG_CONTENTS_ONOFF_FRENCH_ID = "French";
	public const string APPCONFIG_CONTENTS_ONOFF_GERMAN_ID = "German";
	public const string APPCONFIG_CONTENTS_ONOFF_INDONESIAN_ID = "Indonesian";
	public const string APPCONFIG_CONTENTS_ONOFF_ITALIAN_ID = "Italian";
	public const string APPCONFIG_CONTENTS_ONOFF_JAPANESE_ID = "Japanese";
	public const string APPCONFIG_CONTENTS_ONOFF_KOREAN_ID = "Korean";
	public const string APPCONFIG_CONTENTS_ONOFF_PORTUGUESE_ID = "Portuguese";
	public const string APPCONFIG_CONTENTS_ONOFF_RUSSIAN_ID = "Russian";
	public const string APPCONFIG_CONTENTS_ONOFF_SPANISH_ID = "Spanish";
	public const string APPCONFIG_CONTENTS_ONOFF_TAIWANESE_ID = "Taiwanese";
	public const string APPCONFIG_CONTENTS_ONOFF_THAI_ID = "Thai";
	public const string APPCONFIG_CONTENTS_ONOFF_TURKISH_ID = "Turkish";

	/// <summary>
	/// Tips shown in the chat now and then; null until a tip table is set.
	/// </summary>
	public static List<string> TipTable;

	#endregion

	#region Game mode

	public static EGameMode GameMode = EGameMode.E_GM_MAX;

	/// <summary>
	/// What entering the current mode costs.
	/// </summary>
	public enum eConsumeType
	{
		NONE = 0,
		Bp,
	}

	public static eConsumeType GameModeConsumeType = eConsumeType.NONE;

	/// <summary>
	/// The player-against-player modes. The guild war is not one of them.
	/// </summary>
	public static bool IsPVPGameMode()
	{
		return GameMode == EGameMode.E_GM_PVP_1vs1 || GameMode == EGameMode.E_GM_PVP_3vs3 || GameMode == EGameMode.E_GM_PVP_Friendly;
	}

	#endregion

	#region Flags of a run

	public static bool IsInGame;
	public static bool InGame;
	public static bool InGameMonsterLoad;
	public static bool gameDataMiss;
	public static bool bStartQuest;
	public static bool bProlog;
	public static bool isTutorialPlaying;
	public static bool isRareBossTutorialPlaying;
	public static bool isAutoBattle;
	public static bool isMoveToInven;
	public static bool isCompleteInitializeAchievementList;
	public static bool preventCrystalDoubleClick;
	public static bool tempBlockCIDConnectionFlag;
	public static bool Pause_Flag;
	public static bool GameClearPossible;
	public static bool Story_21;
	public static bool StoryTooltip_Check_Flag;
	public static bool StoryTooltip_Show_Flag;
	public static bool bTooltip_Close_Force;

	/// <summary>
	/// Set while the in-game character is being loaded; EndLoadIngameCharFlag once it is.
	/// </summary>
	public static bool StartLoadIngameCharFlag;
	public static bool EndLoadIngameCharFlag;

	// Potion use of the run.
	public static bool bCheckPotion;
	public static int PotionCount;
	public static int CutGetHpValue;
	public static bool AllupPotion;
	public static bool MaxHpPotion;
	public static bool HpSmallPotion;
	public static int useHpPotioncount;

	/// <summary>
	/// The lines the result screen replays while the clear cinematic is prepared.
	/// </summary>
	public static List<ResultTalkInfo> ResultTalkList = new List<ResultTalkInfo>();

	/// <summary>
	/// World width of one screen pixel seen by the UI camera; set by the input dispatcher.
	/// </summary>
	public static float UIScaleUnit;

	/// <summary>
	/// Puts the flags back to their start values.
	/// </summary>
	public static void _init()
	{
		GameMode = EGameMode.E_GM_MAX;
		GameModeConsumeType = eConsumeType.NONE;
		IsInGame = false;
		InGame = false;
		InGameMonsterLoad = false;
		gameDataMiss = false;
		bStartQuest = false;
		bProlog = false;
		isTutorialPlaying = false;
		isRareBossTutorialPlaying = false;
		isAutoBattle = false;
		isMoveToInven = false;
		isCompleteInitializeAchievementList = false;
		preventCrystalDoubleClick = false;
		tempBlockCIDConnectionFlag = false;
		Pause_Flag = false;
		GameClearPossible = false;
		Story_21 = false;
		StoryTooltip_Check_Flag = false;
		StoryTooltip_Show_Flag = false;
		bTooltip_Close_Force = false;
		StartLoadIngameCharFlag = false;
		EndLoadIngameCharFlag = false;
		bCheckPotion = false;
		PotionCount = 0;
		CutGetHpValue = 0;
		AllupPotion = false;
		MaxHpPotion = false;
		HpSmallPotion = false;
		useHpPotioncount = 0;
		ResultTalkList.Clear();
	}

	/// <summary>
	/// True while the in-game character load has started and not yet ended.
	/// </summary>
	public static bool JustCheckReady()
	{
		return StartLoadIngameCharFlag && !EndLoadIngameCharFlag;
	}

	/// <summary>
	/// Whether the story or quest run just ended is cleared: the player finished it alive.
	/// </summary>
	public static bool RewardResultStoryClear()
	{
		return InGameData.bComplete;
	}

	/// <summary>
	/// Leaves the game for the lobby, through GameClient's return to the main lobby.
	/// </summary>
	public static void LoadFromStart()
	{
		GameClient.Instance.StartCoroutine(GameClient.Instance.Beging_Quick_Send_LoadingMain());
	}

	#endregion

	#region Rules and caps

	/// <summary>
	/// Frames a second of the game's frame-based timings.
	/// </summary>
	public const float GameFrameTime = 30f;
	public const float Epsilon = 0.0001f;

	/// <summary>
	/// Skill id of the roll.
	/// </summary>
	public const int RollingSkillIndex = 1;

	public const int MaxCharacterLevel = 50;
	/// <summary>
	/// Buff item slots of a mode: four chosen and one random.
	/// </summary>
	public const int MaxItemCount = 5;
	public const int MaxScoreType = (int)InGameBattleScore.EMonsterTypeScore.MAX_;

	// Kinds of boss (InGameData.currentBossType).
	public const int BossTypeNormal = 0;
	public const int BossTypeRare = 1;
	public const int BossTypeHero = 2;

	// Caps of the wallet and stock.
	public const int LimitGoldCount = 999999999;
	public const int LimitCrystalCount = 999999999;
	public const int LimitHaavenStone = 999999999;
	public const int LimitHeavenStoneCount = LimitHaavenStone;
	public const int LimitFriendShop = 999999999;
	public const int LimitPotionCount = 999;
	public const int LimitSpPotionCount = 999;
	public const int LimitStamina = 999;
	public const int LimitBossRaidCnt = 999;
	public const int LimitTicket = 999;

	public const int _Max_GuildBattleCnt = 5;
	/// <summary>
	/// Seconds until one guild battle ticket comes back.
	/// </summary>
	public const int GuildTicketRestoreTime = 1800;
	/// <summary>
	/// Hour of the day at which sent friendship points expire and may be sent again.
	/// </summary>
	public const int FriendShipExpiredDateUpdateHour = 0;

	public const int MIN_GUILD_NAME = 2;
	public const int MAX_GUILD_NAME = 12;

	// Healing of a potion; the PVP and guild war modes scale it.
	public const float Health_Potion_Value = 500f;
	public const float PvP_Player_HP_Value = 1f;
	public const float GuildBattle_Player_HP_Value = 1f;

	/// <summary>
	/// Index of the current character (ECharacter.GetCharaterIndex of its code).
	/// </summary>
	public static int GetCharacterType()
	{
		return ECharacter.GetCharaterIndex((eCharacterCode)InGameData.CharItemInfo.Character.Code);
	}

	/// <summary>
	/// Stages of a chapter: the story rows of that chapter (StoryData.param1).
	/// </summary>
	public static int GetStageCount(int chapter)
	{
		int count = 0;
		foreach (StoryData data in DataManager.Instance.storyData)
		{
			if (data.param1 == chapter)
				++count;
		}
		return count;
	}

	/// <summary>
	/// Chapters of the story: one more than the highest chapter of the story rows.
	/// </summary>
	public static int MaxStageCount
	{
		get
		{
			int max = -1;
			foreach (StoryData data in DataManager.Instance.storyData)
			{
				if (data.param1 > max)
					max = data.param1;
			}
			return max + 1;
		}
	}

	/// <summary>
	/// A price or amount with digit grouping, e.g. 1,000.
	/// </summary>
	public static string ConveringNumber(int number)
	{
		return number.ToString("#,##0");
	}

	public static string ConveringNumber(float number)
	{
		return number.ToString("#,##0.##");
	}

	#endregion

	#region Resources

	// Tags.
	public const string CAMERA_TAG = "UICamera";
	public const string GLOBAL_STR_TAG_PLAYER = "Player";
	public const string GLOBAL_STR_TAG_ALLY_PLAYER = "Alliance";

	// Resources.Load paths of the lobby's utility and dialog prefabs.
	public const string Utility = "Utility";
	public const string Dialog = "Dialog";
	public const string ResAccessoryAtlasData = "ResAccessoryAtlasData";
	public const string ResPetAtlasData = "ResPetAtlasData";

	/// <summary>
	/// The Resources path of name in the folder of kind.
	/// </summary>
	public static string GetResPath(EResPath kind, string name)
	{
		switch (kind)
		{
			case EResPath.Prefab_Shop:
				return "Prefabs/Shop/" + name;
		}
		return name;
	}

	/// <summary>
	/// Loads the avatar's model from Resources and makes an instance of it, active or not, and kept
	/// across scene loads or not. Null where there is no such model.
	/// </summary>
	public static GameObject AVATAR_LOAD_(string avatar, bool active, bool keep)
	{
		GameObject prefab = Resources.Load<GameObject>(avatar);
		if (prefab == null)
			return null;

		GameObject avatarObject = Object.Instantiate(prefab) as GameObject;
		avatarObject.SetActive(active);
		if (keep)
			Object.DontDestroyOnLoad(avatarObject);
		return avatarObject;
	}

	// Grade letters of items (eItemClass names).
	public const string ItemGradeS = "S";
	public const string ItemGradeA = "A";
	public const string ItemGradeB = "B";
	public const string ItemGradeC = "C";
	public const string ItemGradeD = "D";
	public const string ItemGradeE = "E";

	// Colours of the item grades.
	public static readonly Color SGradeColor = new Color(1f, 0.55f, 0f);
	public static readonly Color AGradeColor = new Color(0.75f, 0.3f, 1f);
	public static readonly Color BGradeColor = new Color(0.25f, 0.55f, 1f);
	public static readonly Color CGradeColor = new Color(0.3f, 0.85f, 0.3f);
	public static readonly Color DGradeColor = new Color(1f, 1f, 1f);
	public static readonly Color EGradeColor = new Color(0.6f, 0.6f, 0.6f);

	// Colours of the level labels by level band.
	public static readonly Color BackgoundLevel01Color = new Color(1f, 1f, 1f);
	public static readonly Color BackgoundLevel10Color = new Color(0.3f, 0.85f, 0.3f);
	public static readonly Color BackgoundLevel20Color = new Color(0.25f, 0.55f, 1f);
	public static readonly Color BackgoundLevel30Color = new Color(0.75f, 0.3f, 1f);
	public static readonly Color BackgoundLevel40Color = new Color(1f, 0.55f, 0f);

	public static readonly Color StatusGreen = new Color(0.3f, 0.85f, 0.3f);

	// Names of the result popup's objects (paths under the popup).
	public const string GetRewardItemBgPath = "GetRewardItemBgPath";
	public const string ItemIconBgPath_ = "ItemIconBgPath_";
	public const string ItemFrameBgPath = "ItemFrameBgPath";
	public const string ItemFrameBgPath2 = "ItemFrameBgPath2";
	public const string ItemFrameTextBgPath = "ItemFrameTextBgPath";
	public const string ItemFrameNormalBgPath = "ItemFrameNormalBgPath";
	public const string ItemFrameNormalSprite = "ItemFrameNormalSprite";
	public const string ItemCooldownBoxBgPath = "ItemCooldownBoxBgPath";
	public const string ItemLvTextPath = "ItemLvTextPath";
	public const string BossItemText = "BossItemText";
	public const string BossItemCountBoxBg = "BossItemCountBoxBg";
	public const string BossLvBgPath = "BossLvBgPath";
	public const string CharacterNamePath = "CharacterNamePath";
	public const string CharLvTextPath = "CharLvTextPath";
	public const string CharLvText = "CharLvText";
	public const string CharExpBarFrontPath = "CharExpBarFrontPath";
	public const string ExpTextPath = "ExpTextPath";
	public const string ChallengeStarPath = "ChallengeStarPath";
	public const string StarOnePath = "StarOnePath";
	public const string StarTwoPath = "StarTwoPath";
	public const string StarThreePath = "StarThreePath";
	public const string EasyEffectPath = "EasyEffectPath";
	public const string NormalEffectPath = "NormalEffectPath";
	public const string HardEffectPath = "HardEffectPath";
	public const string BoxOpenEffectPath = "BoxOpenEffectPath";
	public const string BoxDropEffectPath = "BoxDropEffectPath";
	public const string EffectTweenAlphaPath = "EffectTweenAlphaPath";
	public const string ItemBoxPath = "ItemBoxPath";
	public const string HighBtn = "HighBtn";
	public const string HighBtnX2 = "HighBtnX2";
	public const string KakaoShareOnBtn = "KakaoShareOnBtn";
	/// <summary>
	/// The method the daily result's reward box sends when clicked.
	/// </summary>
	public const string RewardBoxOpenMM = "OpenDailyAdventureResultBox";

	// Camera events of the zoom at the start of a PVP or boss raid cinematic.
	public const string zoomSpeed_pvp3vs3 = "zoomSpeed_pvp3vs3";
	public const string zoomSpeed_pvpfriendly = "zoomSpeed_pvpfriendly";
	public const string zoomSpeed_bossraid = "zoomSpeed_bossraid";

	#endregion
}
