using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The state of the match being prepared or played, shared as statics between the lobby, the
/// stage and the result screens, and the item formulas that go with it: item exp and levels, and
/// combat power. Initialize resets what a stage builds up while it runs; resetStageEndInfo only
/// the counters of one stage.
/// </summary>
public static class InGameData
{
	/// <summary>
	/// One row of the player's ranking: the score a rank channel starts at.
	/// </summary>
	public class RankInfo
	{
		public int Score;
		public int RankChannelValue;
	}

	/// <summary>
	/// The random buff given in each game mode; a mode without one reads null, by the mode or by
	/// its number.
	/// </summary>
	public class RandomBuffTable : SerializableDictionary<EGameMode, BuffData_TorraLor>
	{
		public new BuffData_TorraLor this[ EGameMode _mode ]
		{
			get
			{
				BuffData_TorraLor data;
				TryGetValue( _mode, out data );
				return data;
			}
			set { base[ _mode ] = value; }
		}

		public BuffData_TorraLor this[ int _mode ]
		{
			get { return this[ (EGameMode)_mode ]; }
			set { this[ (EGameMode)_mode ] = value; }
		}
	}

	// tutorial: the two weapons placed in the smithy before the player owns any
	public const int BaseVirtualItemCode		= 2000100;
	public const int BaseVirtualItemGrade		= 1;
	public const int BaseVirtualItemLevel		= 1;
	public const int MaterialVirtualItemCode	= 2000100;
	public const int MaterialVirtualItemGrade	= 1;
	public const int MaterialVirtualItemLevel	= 1;

	// story size: stages per chapter of each difficulty, and chapters in all
	public const int MaxStageLevelEasy		= 10;
	public const int MaxStageLevelNormal	= 10;
	public const int MaxStageLevelHard		= 10;
	public const int MaxChapter				= 15;

	/// <summary>
	/// Playable characters (CharacterLevels has one entry for each).
	/// </summary>
	public const int MaxCharacterCount		= 3;

	// the player's equipment
	public static CharacterItemInfo		CharItemInfo = new CharacterItemInfo();
	public static int					CurrentCharacterCSN;
	public static int					CurrentCharacterIndex;
	public static SecureValues.SecureInt[] CharacterLevels;
	public static int					mainCharacterCode;
	public static int					mainCharacterLev;
	public static eWeaponType			WeaponType = eWeaponType.None;
	public static int					CurrentWeaponPropLevel;
	public static e_InvenState			InvenState = e_InvenState._MAX;

	// stage selection and progress
	public static int					currentChapter;
	public static int					currentStage;
	public static int					_userSelectChapter;
	public static int					_userSelectStage;
	public static int					userLastEnterdChapter;
	public static int					userLastEnterdStage;
	public static int					SelectStoryidx;
	public static int					friendPopup_chapter;
	public static int					friendPopup_stage;
	public static bool					isShowFriendPopup;
	public static int					MapIndex;
	public static string				_loadMapName = string.Empty;
	public static int					loadImageIndex;
	public static long					dungeonUniqueKey;
	public static int					nOutGmaeQuestCode;
	public static int					CurrentQuestID;
	public static int					CurrentQuestDialogCount;
	public static int					nCurrentMobLevel;
	public static int					nbossRaidDifficulty;
	public static int					currentBossType;
	public static eDaily				m_eDailyAdventure;
	public static eDailyDifficulty		m_eDailyAdventureDifficulty;
	public static int					m_iDailyAdventureZone;
	public static bool					m_bIsDailyAdvCriEnough;
	public static List<BossInfo>		BossEventInfoList;
	public static List<RankInfo>		MyRankInfo = new List<RankInfo>();
	public static int					VisitGuildID = -1;
	public static CFriendInfo			Visit_FriendInfo;

	// helpers and opponents
	public static List<InGameFriendData> listFriendsEquip = new List<InGameFriendData>();
	public static List<InGameFriendData> listPVPEquip = new List<InGameFriendData>();
	public static long					FriendUSN = -1;
	public static bool					bUseFriend;
	public static float					fRemainTime = -999.0f;

	// buffs
	public static SecureValues.SecureInt[] Buff_TypeCode;
	public static SecureValues.SecureInt[] Buff_ItemValue;
	public static RandomBuffTable		RandomBuffItem = new RandomBuffTable();
	public static Dictionary<int, int>	DicBufflist = new Dictionary<int, int>();
	public static Dictionary<int, BuffItem> buffDic = new Dictionary<int, BuffItem>();
	public static float					GuildSkill_AttackUpRate;
	public static float					GuildSkill_CriticalRate;
	public static float					GuildSkill_DamageDecreasesRate;
	public static int					AdventureGoldHotTimeRate;

	// the stage being played
	public static bool					bInGameEnter;
	public static bool					bInGameStart;
	public static bool					bInGameLoad;
	public static bool					bInGameEffect;
	public static bool					bIngameQuest;
	public static bool					bComplete;
	public static bool					bStageClear;
	public static bool					bStageReload;
	public static bool					bStoryClear;
	public static bool					bStoryCinematicPass;
	public static bool					bReStart;
	public static bool					bGiveupGame;
	public static bool					bChangeZone;
	public static bool					bBossSpawn;
	public static bool					bNextBtn;
	public static bool					bFristAcarde;
	public static bool					bFristPvP1vs1;
	public static bool					bFristPvp3vs3;
	public static bool					AutoPlay;
	public static bool					IsFirstLoad;
	public static bool					BossCamera;
	public static float					BossCameraRatio = 1.0f;
	public static bool					CinematicMeshEffect;
	public static bool					IgnoreBossMonsterDeadAnimation;
	public static bool					BossRaidDeadDissolve;
	public static bool					GameResult_Animation;
	public static bool					m_bIsResultPopupOpend;
	public static E_RESULT_BUTTON		eResultButton = E_RESULT_BUTTON.e_Nothing;
	public static float					fGamePlaytime;
	public static int					StageStartLevel;
	public static int					StageStartExp;
	public static int					addExp;
	public static int					StageGetGold;
	public static int					nPotionUseCnt;
	public static int					EnemySpawnTotalCount;
	public static int					MonsterKillScore;
	public static int[]					MonsterTypeScore = new int[ (int)InGameBattleScore.EMonsterTypeScore.MAX_ ];
	public static int					Hit;
	public static int					HitCount;
	public static int					Damage;
	public static int					DamageCount;
	public static float					TopScore;
	public static int					BossRaidPoint;

	static InGameData()
	{
		CharacterLevels = new SecureValues.SecureInt[ MaxCharacterCount ];
		for( int i = 0; i < CharacterLevels.Length; i++ )
			CharacterLevels[ i ] = new SecureValues.SecureInt( 0 );

		Buff_TypeCode = new SecureValues.SecureInt[ GlobalVar.MaxItemCount ];
		Buff_ItemValue = new SecureValues.SecureInt[ GlobalVar.MaxItemCount ];
		for( int i = 0; i < GlobalVar.MaxItemCount; i++ )
		{
			Buff_TypeCode[ i ] = new SecureValues.SecureInt( -1 );
			Buff_ItemValue[ i ] = new SecureValues.SecureInt( 0 );
		}
	}

	/// <summary>
	/// Resets what a stage builds up while it runs (flags, counters, timers, the buff icons, the
	/// result state), as each stage starts (InGameInitializer.Awake) and on leaving the game. What
	/// was chosen before the stage loads stays: the equipment, the stage picked, the helpers, the
	/// bought buffs, the in-game and quest flags and the auto-play choice.
	/// </summary>
	public static void Initialize()
	{
		bInGameStart = false;
		bInGameLoad = false;
		bChangeZone = false;
		bBossSpawn = false;
		bNextBtn = false;
		bGiveupGame = false;
		BossCamera = false;
		BossCameraRatio = 1.0f;
		CinematicMeshEffect = false;
		CurrentQuestDialogCount = 0;
		fRemainTime = -999.0f;
		DicBufflist.Clear();
		buffDic.Clear();
		m_bIsResultPopupOpend = false;
		eResultButton = E_RESULT_BUTTON.e_Nothing;
		resetStageEndInfo();
	}

	/// <summary>
	/// Clears what one stage counts: time, exp and gold earned, potions, kills, hits, scores.
	/// </summary>
	public static void resetStageEndInfo()
	{
		bComplete = false;
		bStageClear = false;
		bStoryClear = false;
		fGamePlaytime = 0.0f;
		addExp = 0;
		StageGetGold = 0;
		nPotionUseCnt = 0;
		EnemySpawnTotalCount = 0;
		MonsterKillScore = 0;
		MonsterTypeScore = new int[ (int)InGameBattleScore.EMonsterTypeScore.MAX_ ];
		Hit = 0;
		HitCount = 0;
		Damage = 0;
		DamageCount = 0;
		BossRaidPoint = 0;
	}

	/// <summary>
	/// The row of the daily dungeon table for a day and a difficulty: three rows a day, one per
	/// difficulty, Monday first.
	/// </summary>
	public static int GetIndexDailyTable( eDaily _day, int _difficulty )
	{
		int difficulties = Enum.GetValues( typeof( eDailyDifficulty ) ).Length;
		return (int)_day * difficulties + _difficulty;
	}

	#region item display
	/// <summary>
	/// Shows an item on a card: icon, grade, level and name.
	/// </summary>
	public static void CreateItemCard( ItemCard _card, CItem _item, DBInfomation_TorraLor _info )
	{
		if( _card.SlotDescript != null )
			_card.SlotDescript.SetActive( false );
		if( _card.ItemIcon != null )
			_card.ItemIcon.spriteName = _info.IconName;
		if( _card.GradeIcon != null )
			_card.GradeIcon.spriteName = ( (eItemClass)_info.Class ).ToString();
		if( _card.ItemLevel != null )
			_card.ItemLevel.text = _item.ItemLevel.ToString();
		if( _card.ItemName != null )
			_card.ItemName.text = _info.Name;
	}

	public static string GetSpriteNameFromItemCode( int _itemCode )
	{
		return DataManager.Instance.GetIconNameFromItemCode( _itemCode );
	}

	/// <summary>
	/// "name xcount" for a package line.
	/// </summary>
	public static string GetItemTextFromItemCode( int _itemCode, int _count )
	{
		DBInfomation_TorraLor info = DataManager.Instance.GetData( _itemCode );
		string name = ( info != null ) ? info.Name : _itemCode.ToString();
		return name + " x" + _count;
	}
	#endregion item display

	#region item exp
	/// <summary>
	/// The total exp an item of this class holds on reaching _level (0 at level 1).
	/// </summary>
	public static int ConvertLevelToExp( int _level, int _class )
	{
		int exp = 0;
		for( int lv = 1; lv < _level; lv++ )
			exp += DataManager.Instance.GetItemLevelUpExp( _class, lv );
		return exp;
	}

	/// <summary>
	/// The level an item reaches with a total of _exp, capped at its max level, and how far it is
	/// into that level (0 to 1; 1 at the cap).
	/// </summary>
	public static void ConvertExpToLevel( int _exp, CItem _item, out int _level, out float _gauge )
	{
		_level = 1;
		_gauge = 0.0f;
		int rest = _exp;
		while( _level < _item.ItemLevel_Max )
		{
			int need = DataManager.Instance.GetItemLevelUpExp( _item.ItemClass, _level );
			if( need <= 0 || rest < need )
			{
				_gauge = ( need > 0 ) ? (float)rest / need : 0.0f;
				return;
			}
			rest -= need;
			_level++;
		}
		_level = _item.ItemLevel_Max;
		_gauge = 1.0f;
	}
	#endregion item exp

	#region combat power
	static CombatPowerFullData ItemFullData( EquipStats _stats )
	{
		CombatPowerFullData data = new CombatPowerFullData();
		data.Init();
		data.AddStats( _stats );
		data.Calculate();
		return data;
	}

	/// <summary>
	/// The stat sheet of one weapon at a level with its options. Weapons read their stats the way
	/// armour does (DataManager.LoadArmorStats).
	/// </summary>
	public static CombatPowerFullData GetCombatPower_Weapon_FullData( int _code, int _level, ItemOptionData[] _options )
	{
		return ItemFullData( DataManager.Instance.LoadArmorStats( _code, _level, _options ) );
	}

	public static CombatPowerFullData GetCombatPower_Armor_FullData( int _code, int _level, ItemOptionData[] _options )
	{
		return ItemFullData( DataManager.Instance.LoadArmorStats( _code, _level, _options ) );
	}

	public static CombatPowerFullData Get_Accessory_FullData( int _code, int _level, ItemOptionData[] _options )
	{
		return ItemFullData( DataManager.Instance.LoadAccessoryStats( _code, _level, _options ) );
	}

	public static float GetCombatPower_Weapon( int _code, int _level, ItemOptionData[] _options )
	{
		return GetCombatPower_Weapon_FullData( _code, _level, _options ).CombatPower;
	}

	public static float GetCombatPower_Armor( int _code, int _level, ItemOptionData[] _options )
	{
		return GetCombatPower_Armor_FullData( _code, _level, _options ).CombatPower;
	}

	public static float GetCombatPower_Accessory( int _code, int _level, ItemOptionData[] _options )
	{
		return Get_Accessory_FullData( _code, _level, _options ).CombatPower;
	}

	/// <summary>
	/// The full sheet of a character in his gear: the character's own stats at his level plus
	/// those of every worn piece (empty slots add nothing).
	/// </summary>
	public static CombatPowerFullData GetCombatPower( CharacterItemInfo _info )
	{
		CombatPowerFullData data = new CombatPowerFullData();
		data.Init();

		CharacterData_TorraLor character = DataManager.Instance.GetCharacterData( _info.Character.Code, _info.Character.Level );
		if( character != null )
		{
			data.HP						= character.HP;
			data.HpRegen				= character.HpRegen;
			data.AttackDamage			= character.Attack;
			data.Defense				= character.Defense;
			// the table's rates and speeds are in 1/10000
			data.CriticalRate			= character.Critical * 0.0001f;
			data.MoveSpeed_Sec			= character.MoveSpeed * 0.0001f;
			data.AttackSpeed_Sec		= character.AttackSpeed * 0.0001f;
			data.SkillCooltimeDecrese	= character.SkillCooltimeDecrese * 0.0001f;
			data.RageTake				= character.RageTake;
		}
		data.Skill_Level = DataManager.Instance.GetSkillLevel( _info.Weapon.Level );

		CharacterItemInfo.SlotInfo[] armors = { _info.Weapon, _info.Body, _info.Helmet, _info.Gloves, _info.Shoes };
		foreach( CharacterItemInfo.SlotInfo slot in armors )
		{
			if( 0 < slot.Code )
				data.AddStats( DataManager.Instance.LoadArmorStats( slot.Code, slot.Level, slot.OptionDataArray ) );
		}
		if( 0 < _info.Accessory.Code )
			data.AddStats( DataManager.Instance.LoadAccessoryStats( _info.Accessory.Code, _info.Accessory.Level, _info.Accessory.OptionDataArray ) );

		data.Calculate();
		return data;
	}

	/// <summary>
	/// The sheet of a helper in the gear the helper list gives him.
	/// </summary>
	public static CombatPowerFullData GetCombatPower( HelperInfo _helper )
	{
		CharacterItemInfo info = new CharacterItemInfo();
		info.Character.Code = _helper.nCharacterCode;
		info.Character.Level = _helper.nCharacterLevel;
		info.Weapon.InputData( _helper.nWeaponCode, _helper.nWeaponLevel, _helper.WeaponOptionDataArray );
		info.Body.InputData( _helper.nBodyCode, _helper.nBodyLev, _helper.BodyOptionDataArray );
		info.Helmet.InputData( _helper.nHelmetCode, _helper.nHelmetLev, _helper.HelmetOptionDataArray );
		info.Gloves.InputData( _helper.nGlovesCode, _helper.nGlovesLev, _helper.GlovesOptionDataArray );
		info.Shoes.InputData( _helper.nShoesCode, _helper.nShoesLev, _helper.ShoesOptionDataArray );
		info.Accessory.InputData( _helper.nAccessoryCode, _helper.nAccessoryLevel, _helper.AccessoryOptionDataArray );
		return GetCombatPower( info );
	}

	/// <summary>
	/// The sheet of the player's own character as he is dressed now, with the bought buffs unless
	/// _withBuff is false (the caller then adds them itself).
	/// </summary>
	public static CombatPowerFullData GetCombatPower_MyCharacterTotalValue( bool _withBuff = true )
	{
		CombatPowerFullData data = GetCombatPower( CharItemInfo );
		if( _withBuff && DummyDataManager.Instance != null )
			data.Calculate_BuffItem( DummyDataManager.Instance.GameUser.m_GameUsn );
		return data;
	}
	#endregion combat power
}
