using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's tables and the lookups on them. The tables ship with the game as comma-separated
/// files under Application.dataPath/Tables, one file a table (e.g. Weapon.csv): the first line
/// names the columns (the row class's field or property names), each following line is a row.
/// Arrays are written with '|' between the items (an empty cell is no array), enums by name or
/// number. A missing file is an empty table. Raw rows with a secure record (CharacterData, BuffData, ComboBonusData,
/// MonsterData) are handed to the record, which scrambles the raw row.
/// </summary>
public class DataManager : MonoBehaviour
{
	public const string TABLE_FOLDER = "Tables";

	private static DataManager _Instance;
	public static DataManager Instance
	{
		get { return _Instance; }
	}

	private bool bLoaded = false;

	// 테이블
	private CharacterData_TorraLor[]	characterData = new CharacterData_TorraLor[0];
	private Dictionary<int, WeaponData_TorraLor>	weaponData_LookUp = new Dictionary<int, WeaponData_TorraLor>();
	private Dictionary<int, ArmorData_TorraLor>		armorData_LookUp = new Dictionary<int, ArmorData_TorraLor>();
	private Dictionary<int, AccessoryData_TorraLor>	accessoryData_LookUp = new Dictionary<int, AccessoryData_TorraLor>();
	public PetData[]					petData = new PetData[0];
	private SkillData_TorraLor[]		skillData = new SkillData_TorraLor[0];
	private SkillLevelData[]			skillLevelData = new SkillLevelData[0];
	private WeaponPropData[]			weaponPropData = new WeaponPropData[0];
	private SmithData[]					smithData = new SmithData[0];
	private EnchantRateData[]			enchantRateData = new EnchantRateData[0];
	private EnchantCostData[]			enchantCostData = new EnchantCostData[0];
	private MonsterData_TorraLor[]		monsterData = new MonsterData_TorraLor[0];
	private MobStatsData[]				mobStatsData = new MobStatsData[0];
	public AdventureRewardData[]		adventureRewardData = new AdventureRewardData[0];
	public StoryData[]					storyData = new StoryData[0];
	private MissionData[]				missionData = new MissionData[0];
	public StoreItemData[]				storeItemData = new StoreItemData[0];
	public Dictionary<int, StoreItemData>	storeItemData_lookUp = new Dictionary<int, StoreItemData>();
	public BuffData_TorraLor[]			UserBuybuffData = new BuffData_TorraLor[0];
	private BuffCostData[]				buffCostData = new BuffCostData[0];
	private ComboBonusData_TorraLor[]	comboBonusData = new ComboBonusData_TorraLor[0];
	public TrainingData[]				trainingData = new TrainingData[0];
	public ChatData[]					DialogData = new ChatData[0];
	public Dictionary<int, PostItemData>	postItemData_LookUp = new Dictionary<int, PostItemData>();
	private NudeItemData[]				nudeItemData = new NudeItemData[0];
	private RandomOptionData[]			randomOptionData = new RandomOptionData[0];
	private ItemOptionTypeData[]		itemOptionTypeData = new ItemOptionTypeData[0];
	public Dictionary<int, DailyAdventureData>		dailyAdventure_LookUp = new Dictionary<int, DailyAdventureData>();
	public Dictionary<int, DailyAdventureLevelData>	dailyAdventureLevel_LookUp = new Dictionary<int, DailyAdventureLevelData>();
	private RaidBossData[]				raidBossData = new RaidBossData[0];
	private RankRewardData[]			rankRewardData = new RankRewardData[0];
	private GuildPlayReward[]			guildPlayReward = new GuildPlayReward[0];
	private GuildDayReward[]			guildDayReward = new GuildDayReward[0];
	private ContentsOpenData[]			contentsOpenData = new ContentsOpenData[0];
	private CatalogueRow[]				catalogueData = new CatalogueRow[0];
	private Dictionary<string, string>	configData = new Dictionary<string, string>();
	private List<AchievementData>		achievementData = new List<AchievementData>();
	private GuildLevelData[]			guildLevelData = new GuildLevelData[0];

	// 게임 진행 정보
	public List<CAchievementList>	MissionList = new List<CAchievementList>();
	public int						SelectChapter;

	#region Table rows only the DataManager uses

	/// <summary>스킬 레벨: the skill level an item level gives (the highest MinItemLevel reached).</summary>
	public class SkillLevelData
	{
		public int MinItemLevel;
		public int SkillLevel;
	}

	/// <summary>강화 포인트: the points and gold a material of SubClass gives a main item of MainClass.</summary>
	public class EnchantRateData
	{
		public int MainClass;
		public int SubClass;
		public int Point;
		public int Gold;
	}

	/// <summary>강화 비용: the level-up cost of an item of a class at a level, and the experience bonus
	/// it gives as a material.</summary>
	public class EnchantCostData
	{
		public int Class;
		public int Level;
		public int Gold;
		public int HeavenStone;
		public int HeavenStoneType;
		public float ExpBonus;
		public int LevelUpExp;
	}

	/// <summary>길드 레벨: the experience a guild level needs to reach the next.</summary>
	public class GuildLevelData
	{
		public int Level;
		public int RequireExp;
	}

	/// <summary>몬스터 레벨 보정: the multipliers a monster level applies to the monster table.</summary>
	public class MobStatsData
	{
		public int Level;
		public float nHP;
		public float nMass;
		public float nDefence;
		public float nATK_Min;
		public float nATK_Max;
		public float nAttack_Fire;
		public float nAttack_Ice;
		public float nAttack_Lightning;
		public float nDefence_Fire;
		public float nDefence_Ice;
		public float nDefence_Lightning;
		public float nRwdExp;
		public float nRwdGold;
	}

	/// <summary>버프 비용: the price of one buff at a hero level.</summary>
	public class BuffCostData
	{
		public int Level;
		public int Cost;
	}

	/// <summary>우편 아이템: the name, kind, icon and label of a reward item code.</summary>
	public class PostItemData
	{
		public int Code;
		public string name;
		public ItemType Type = ItemType.eNone;
		public string IconName;
		public GlobalEnums.eShowItmeLabelType LabelType = GlobalEnums.eShowItmeLabelType.eItemName;
	}

	/// <summary>누드 아이템: a hero's bare equipment and its maximum stats.</summary>
	public class NudeItemData
	{
		public int CharacterCode;
		public int Weapon;
		public int Armor;
		public int Helmet;
		public int Glove;
		public int Boots;
		public int MaxHP;
		public int MaxATK;
		public int MaxDEF;
		public int MaxSpeed;
	}

	/// <summary>랜덤 옵션: the value (10000 = 1x) a random option reaches at the top level, by grade.</summary>
	public class RandomOptionData
	{
		public int Class;
		public OptionType Type;
		public float MaxLevelValue;
	}

	/// <summary>옵션 표시: an option's name and how its value is shown (Format over Value / Divide).</summary>
	public class ItemOptionTypeData
	{
		public OptionType Type;
		public string Name;
		public string Format;
		public float Divide = 1f;
	}

	/// <summary>요일 던전: a daily dungeon (by table index) and its retry cost.</summary>
	public class DailyAdventureData
	{
		public int Index;
		public int DungeonCode;
		public int RetryCost;
	}

	/// <summary>요일 던전 층: the monster level of a dungeon zone (key DungeonCode * 100 + Zone).</summary>
	public class DailyAdventureLevelData
	{
		public int DungeonCode;
		public int Zone;
		public int MonsterLevel;
	}

	/// <summary>길드전 참가 보상.</summary>
	public class GuildPlayReward
	{
		public int Index;
		public int RewardItem;
		public string Name;
		public int Count;
	}

	/// <summary>컨텐츠 오픈 레벨.</summary>
	public class ContentsOpenData
	{
		public string Name;
		public int Level;
	}

	/// <summary>도감: an entry of a hero's catalogue.</summary>
	public class CatalogueRow
	{
		public eCharacterCode CharacterCode;
		public int CatalogueID;
		public int ItemCode;
		public string ItemName;
		public string ItemIcon;
	}

	#endregion

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Makes this the DataManager and loads the tables the first time.
	/// </summary>
	public void Init()
	{
		_Instance = this;
		if( false == bLoaded )
		{
			LoadTables( TableDirectory() );
		}
	}

	/// <summary>
	/// Loads the tables after the app config (file) was read. False when the config could not be
	/// read.
	/// </summary>
	public bool LoadFromDirectory( WWW file )
	{
		if( file == null || false == string.IsNullOrEmpty( file.error ) )
		{
			return false;
		}

		LoadTables( TableDirectory() );
		return true;
	}

	private static string TableDirectory()
	{
		return Path.Combine( Application.dataPath, TABLE_FOLDER );
	}

	private void LoadTables( string _Dir )
	{
		List<CharacterData_TorraLor> characters = new List<CharacterData_TorraLor>();
		foreach( CharacterData row in LoadTable<CharacterData>( _Dir, "Character" ) )
			characters.Add( new CharacterData_TorraLor( row ) );
		characterData = characters.ToArray();

		weaponData_LookUp = ToLookUp( LoadTable<WeaponData_TorraLor>( _Dir, "Weapon" ), x => x.Code );
		armorData_LookUp = ToLookUp( LoadTable<ArmorData_TorraLor>( _Dir, "Armor" ), x => x.Code );
		accessoryData_LookUp = ToLookUp( LoadTable<AccessoryData_TorraLor>( _Dir, "Accessory" ), x => x.Code );
		petData = LoadTable<PetData>( _Dir, "Pet" );
		skillData = LoadTable<SkillData_TorraLor>( _Dir, "Skill" );
		skillLevelData = LoadTable<SkillLevelData>( _Dir, "SkillLevel" );
		weaponPropData = LoadTable<WeaponPropData>( _Dir, "WeaponProp" );
		smithData = LoadTable<SmithData>( _Dir, "Smith" );
		enchantRateData = LoadTable<EnchantRateData>( _Dir, "EnchantRate" );
		enchantCostData = LoadTable<EnchantCostData>( _Dir, "EnchantCost" );

		List<MonsterData_TorraLor> monsters = new List<MonsterData_TorraLor>();
		foreach( MonsterData row in LoadTable<MonsterData>( _Dir, "Monster" ) )
			monsters.Add( new MonsterData_TorraLor( row ) );
		monsterData = monsters.ToArray();
		mobStatsData = LoadTable<MobStatsData>( _Dir, "MobStats" );

		adventureRewardData = LoadTable<AdventureRewardData>( _Dir, "AdventureReward" );
		storyData = LoadTable<StoryData>( _Dir, "Story" );
		missionData = LoadTable<MissionData>( _Dir, "Mission" );
		storeItemData = LoadTable<StoreItemData>( _Dir, "Store" );
		storeItemData_lookUp = ToLookUp( storeItemData, x => x.Code );

		List<BuffData_TorraLor> buffs = new List<BuffData_TorraLor>();
		foreach( BuffData row in LoadTable<BuffData>( _Dir, "Buff" ) )
			buffs.Add( new BuffData_TorraLor( row ) );
		UserBuybuffData = buffs.ToArray();
		buffCostData = LoadTable<BuffCostData>( _Dir, "BuffCost" );

		List<ComboBonusData_TorraLor> combos = new List<ComboBonusData_TorraLor>();
		foreach( ComboBonusData row in LoadTable<ComboBonusData>( _Dir, "ComboBonus" ) )
			combos.Add( new ComboBonusData_TorraLor( row ) );
		comboBonusData = combos.ToArray();

		trainingData = LoadTable<TrainingData>( _Dir, "Training" );
		DialogData = LoadTable<ChatData>( _Dir, "Dialog" );
		postItemData_LookUp = ToLookUp( LoadTable<PostItemData>( _Dir, "PostItem" ), x => x.Code );
		nudeItemData = LoadTable<NudeItemData>( _Dir, "NudeItem" );
		randomOptionData = LoadTable<RandomOptionData>( _Dir, "RandomOption" );
		itemOptionTypeData = LoadTable<ItemOptionTypeData>( _Dir, "ItemOption" );
		dailyAdventure_LookUp = ToLookUp( LoadTable<DailyAdventureData>( _Dir, "DailyAdventure" ), x => x.Index );
		dailyAdventureLevel_LookUp = ToLookUp( LoadTable<DailyAdventureLevelData>( _Dir, "DailyAdventureLevel" ), x => x.DungeonCode * 100 + x.Zone );
		raidBossData = LoadTable<RaidBossData>( _Dir, "RaidBoss" );
		rankRewardData = LoadTable<RankRewardData>( _Dir, "RankReward" );
		guildPlayReward = LoadTable<GuildPlayReward>( _Dir, "GuildPlayReward" );
		guildDayReward = LoadTable<GuildDayReward>( _Dir, "GuildDayReward" );
		contentsOpenData = LoadTable<ContentsOpenData>( _Dir, "ContentsOpen" );
		catalogueData = LoadTable<CatalogueRow>( _Dir, "Catalogue" );
		achievementData = new List<AchievementData>( LoadTable<AchievementData>( _Dir, "Achievement" ) );
		guildLevelData = LoadTable<GuildLevelData>( _Dir, "GuildLevel" );

		configData = new Dictionary<string, string>();
		foreach( ConfigRow row in LoadTable<ConfigRow>( _Dir, "Config" ) )
			configData[row.Key] = row.Value;

		bLoaded = true;
	}

	#region Table file reading

	private class ConfigRow
	{
		public string Key;
		public string Value;
	}

	private static Dictionary<int, T> ToLookUp<T>( T[] _Rows, Func<T, int> _Key )
	{
		Dictionary<int, T> lookUp = new Dictionary<int, T>();
		foreach( T row in _Rows )
			lookUp[_Key( row )] = row;
		return lookUp;
	}

	/// <summary>
	/// Reads Tables/name.csv into rows of T, setting each column on the field or property of the
	/// same name.
	/// </summary>
	private static T[] LoadTable<T>( string _Dir, string _Name ) where T : new()
	{
		string path = Path.Combine( _Dir, _Name + ".csv" );
		if( false == File.Exists( path ) )
		{
			Debug.LogWarning( "[DataManager] no table " + path );
			return new T[0];
		}

		string[] lines = File.ReadAllLines( path );
		List<T> rows = new List<T>();
		if( lines.Length == 0 )
			return rows.ToArray();

		string[] columns = lines[0].Split( ',' );
		for( int i = 1; i < lines.Length; i++ )
		{
			if( lines[i].Trim().Length == 0 )
				continue;

			string[] values = lines[i].Split( ',' );
			T row = new T();
			for( int c = 0; c < columns.Length && c < values.Length; c++ )
				SetColumn( row, columns[c].Trim(), values[c] );
			rows.Add( row );
		}
		return rows.ToArray();
	}

	private static void SetColumn( object _Row, string _Column, string _Value )
	{
		Type type = _Row.GetType();
		FieldInfo field = type.GetField( _Column, BindingFlags.Public | BindingFlags.Instance );
		if( field != null )
		{
			field.SetValue( _Row, ConvertValue( _Value, field.FieldType ) );
			return;
		}

		PropertyInfo property = type.GetProperty( _Column, BindingFlags.Public | BindingFlags.Instance );
		if( property != null && property.CanWrite )
		{
			property.SetValue( _Row, ConvertValue( _Value, property.PropertyType ), null );
			return;
		}

		Debug.LogWarning( "[DataManager] " + type.Name + " has no column " + _Column );
	}

	private static object ConvertValue( string _Value, Type _Type )
	{
		if( _Type == typeof( string ) )
			return _Value;

		if( _Type.IsArray )
		{
			if( _Value.Length == 0 )
				return null;

			Type element = _Type.GetElementType();
			string[] items = _Value.Split( '|' );
			Array array = Array.CreateInstance( element, items.Length );
			for( int i = 0; i < items.Length; i++ )
				array.SetValue( ConvertValue( items[i], element ), i );
			return array;
		}

		string value = _Value.Trim();
		if( _Type.IsEnum )
			return Enum.Parse( _Type, value, true );

		if( _Type == typeof( bool ) )
			return value == "1" || value.Equals( "true", StringComparison.OrdinalIgnoreCase );

		if( value.Length == 0 )
			return Activator.CreateInstance( _Type );

		return Convert.ChangeType( value, _Type, CultureInfo.InvariantCulture );
	}

	#endregion

	#region Characters

	/// <summary>
	/// The character's row at level 1.
	/// </summary>
	public CharacterData_TorraLor GetCharacterData( int _Code )
	{
		return GetCharacterData( _Code, 1 );
	}

	public CharacterData_TorraLor GetCharacterData( int _Code, int _Level )
	{
		foreach( CharacterData_TorraLor data in characterData )
		{
			if( data.ItemCode == _Code && data.Level == _Level )
				return data;
		}
		return null;
	}

	public string GetCharacterNameByCode( int _Code )
	{
		CharacterData_TorraLor data = GetCharacterData( _Code );
		return data == null ? string.Empty : data.Name;
	}

	/// <summary>
	/// The hero's face sprite: the helmet's icon when a helmet is worn, else the hero's own image.
	/// </summary>
	public string GetIconFromItemCode( int _CharacterCode, int _HelmetCode )
	{
		ArmorData_TorraLor helmet = GetArmorData_Code( _HelmetCode );
		if( helmet != null )
			return helmet.IconName;
		return Util.UtilUI.GetCharacterImageName( _CharacterCode );
	}

	#endregion

	#region Items

	public WeaponData_TorraLor GetWeaponData_Code( int _Code )
	{
		WeaponData_TorraLor data;
		weaponData_LookUp.TryGetValue( _Code, out data );
		return data;
	}

	public ArmorData_TorraLor GetArmorData_Code( int _Code )
	{
		ArmorData_TorraLor data;
		armorData_LookUp.TryGetValue( _Code, out data );
		return data;
	}

	public AccessoryData_TorraLor GetAccessoryData_Code( int _Code )
	{
		AccessoryData_TorraLor data;
		accessoryData_LookUp.TryGetValue( _Code, out data );
		return data;
	}

	public PetData GetPetDataByCode( int _Code )
	{
		foreach( PetData data in petData )
		{
			if( data.Code == _Code )
				return data;
		}
		return null;
	}

	/// <summary>
	/// The pet's place in the pet table, counted from 1; 0 when it is not there.
	/// </summary>
	public int GetPetIndexByCode( int _Code )
	{
		for( int i = 0; i < petData.Length; i++ )
		{
			if( petData[i].Code == _Code )
				return i + 1;
		}
		return 0;
	}

	/// <summary>
	/// The row of an equipment or pet code, whichever table holds it.
	/// </summary>
	public DBInfomation_TorraLor GetData( int _Code )
	{
		switch( WhatType( _Code ) )
		{
			case ItemType.eWeapon:		return GetWeaponData_Code( _Code );
			case ItemType.eArmor:		return GetArmorData_Code( _Code );
			case ItemType.eAccessory:	return GetAccessoryData_Code( _Code );
			case ItemType.ePet:			return GetPetDataByCode( _Code );
			default:					return null;
		}
	}

	public DBInfomation_TorraLor GetItemData( int _Code )
	{
		return GetData( _Code );
	}

	/// <summary>
	/// The kind of an item code, by the table that holds it; other codes are looked up in the post
	/// item table. eNone when no table knows it.
	/// </summary>
	public ItemType WhatType( int _Code )
	{
		if( weaponData_LookUp.ContainsKey( _Code ) )		return ItemType.eWeapon;
		if( armorData_LookUp.ContainsKey( _Code ) )		return ItemType.eArmor;
		if( accessoryData_LookUp.ContainsKey( _Code ) )	return ItemType.eAccessory;
		if( GetPetDataByCode( _Code ) != null )			return ItemType.ePet;
		if( GetCharacterData( _Code ) != null )			return ItemType.eCharacter;

		PostItemData post;
		if( postItemData_LookUp.TryGetValue( _Code, out post ) )
			return post.Type;
		return ItemType.eNone;
	}

	/// <summary>
	/// The kind of a reward item code: the post item table's kind first, then the item tables.
	/// </summary>
	public ItemType WhatType_Post( int _Code )
	{
		PostItemData post;
		if( postItemData_LookUp.TryGetValue( _Code, out post ) && post.Type != ItemType.eNone )
			return post.Type;
		return WhatType( _Code );
	}

	/// <summary>
	/// The item kind the server names ("Weapon", "eWeapon", "weapon" or the number).
	/// </summary>
	public static ItemType ConvertItemTypeStr( string _Type )
	{
		if( string.IsNullOrEmpty( _Type ) )
			return ItemType.eNone;

		ItemType type;
		if( Enum.TryParse( _Type, true, out type ) || Enum.TryParse( "e" + _Type, true, out type ) )
			return type;
		return ItemType.eNone;
	}

	/// <summary>
	/// The grade the server names ("S".."E" or the number) as an eItemClass value.
	/// </summary>
	public static int ConvertItemGradeStr( string _Grade )
	{
		eItemClass grade;
		if( false == string.IsNullOrEmpty( _Grade ) && Enum.TryParse( _Grade, true, out grade ) )
			return (int)grade;
		return 0;
	}

	public string GetIconNameFromItemCode( int _Code )
	{
		DBInfomation_TorraLor data = GetData( _Code );
		if( data != null )
			return data.IconName;

		PostItemData post;
		if( postItemData_LookUp.TryGetValue( _Code, out post ) )
			return post.IconName;
		return string.Empty;
	}

	public string GetItemNameFromPostTable( int _Code )
	{
		PostItemData post;
		if( postItemData_LookUp.TryGetValue( _Code, out post ) )
			return post.name;
		return string.Empty;
	}

	public GlobalEnums.eShowItmeLabelType GetItemShowLabelType( int _Code )
	{
		PostItemData post;
		if( postItemData_LookUp.TryGetValue( _Code, out post ) )
			return post.LabelType;
		return GlobalEnums.eShowItmeLabelType.eNon;
	}

	public StoreItemData GetStoreItemData( int _Code )
	{
		StoreItemData data;
		storeItemData_lookUp.TryGetValue( _Code, out data );
		return data;
	}

	#endregion

	#region Weapon property and skills

	public int GetWeaponAblilty( int _WeaponCode )
	{
		WeaponData_TorraLor data = GetWeaponData_Code( _WeaponCode );
		return data == null ? 0 : data.Ability;
	}

	public WeaponPropData GetWeaponPropData( int _Code )
	{
		foreach( WeaponPropData data in weaponPropData )
		{
			if( data.Code == _Code )
				return data;
		}
		return null;
	}

	public SkillData_TorraLor GetSkillDataBy_SID( int _SID )
	{
		foreach( SkillData_TorraLor data in skillData )
		{
			if( data.S_Id == _SID )
				return data;
		}
		return null;
	}

	public SkillData_TorraLor GetSkillDataBy_PrefabName( string _PrefabName )
	{
		foreach( SkillData_TorraLor data in skillData )
		{
			if( data.PrefabName == _PrefabName )
				return data;
		}
		return null;
	}

	/// <summary>
	/// The skill level of an item level: the row with the highest MinItemLevel not above it.
	/// </summary>
	public int GetSkillLevel( int _ItemLevel )
	{
		int level = 1;
		int best = int.MinValue;
		foreach( SkillLevelData data in skillLevelData )
		{
			if( data.MinItemLevel <= _ItemLevel && data.MinItemLevel > best )
			{
				best = data.MinItemLevel;
				level = data.SkillLevel;
			}
		}
		return level;
	}

	/// <summary>
	/// The critical bonus of a combo count: as a percentage for display, else as a rate (1 = 100%).
	/// The table's BonusCri is in 1/10000.
	/// </summary>
	public float GetComboCriticalPercent( int _ComboCount, bool _bPercent )
	{
		foreach( ComboBonusData_TorraLor data in comboBonusData )
		{
			if( data.MinCombo <= _ComboCount && _ComboCount <= data.MaxCombo )
				return _bPercent ? data.BonusCri * 0.01f : data.BonusCri * 0.0001f;
		}
		return 0f;
	}

	#endregion

	#region Item options and equipment stats

	public float GetRandomOptionMaxLevelValue( int _ItemClass, OptionType _Type )
	{
		foreach( RandomOptionData data in randomOptionData )
		{
			if( data.Class == _ItemClass && data.Type == _Type )
				return data.MaxLevelValue;
		}
		return 10000f;
	}

	public string GetItemOptionTypeName( OptionType _Type )
	{
		ItemOptionTypeData data = FindOptionType( _Type );
		return data == null ? _Type.ToString() : data.Name;
	}

	public string GetItemOptionTypeValue( OptionType _Type, int _Value )
	{
		ItemOptionTypeData data = FindOptionType( _Type );
		if( data == null || string.IsNullOrEmpty( data.Format ) )
			return _Value.ToString();
		return string.Format( data.Format, _Value / data.Divide );
	}

	private ItemOptionTypeData FindOptionType( OptionType _Type )
	{
		foreach( ItemOptionTypeData data in itemOptionTypeData )
		{
			if( data.Type == _Type )
				return data;
		}
		return null;
	}

	/// <summary>
	/// The stats of a weapon or armour piece at a level with its options. The table's base attack
	/// and defence grow by the row's UpATK / UpDEF a level, HP by 2% a level (levels past the
	/// grade's smithy MaxLV count twice, CombatFormula.GetItemLevelupStat).
	/// </summary>
	public ArmorStats LoadArmorStats( int _Code, int _Level, ItemOptionData[] _Options )
	{
		ArmorStats stats = new ArmorStats();
		stats.Init();

		WeaponData_TorraLor weapon = GetWeaponData_Code( _Code );
		if( weapon != null )
		{
			int maxLevel = MaxLevelOf( ItemType.eWeapon, weapon.Class );
			stats.AttackDamage = CombatFormula.GetItemLevelupStat( OptionType.Attack, weapon.Attack, _Level, maxLevel, weapon.UpATK, 0f );
			AddOptions( stats.RandomOptionData, weapon.Class, _Level, _Options );
		}

		ArmorData_TorraLor armor = GetArmorData_Code( _Code );
		if( armor != null )
		{
			int maxLevel = MaxLevelOf( ItemType.eArmor, armor.Class );
			stats.Defense = CombatFormula.GetItemLevelupStat( OptionType.Defence, armor.Defense, _Level, maxLevel, 0f, armor.UpDEF );
			stats.HP = CombatFormula.GetItemLevelupStat( OptionType.NONE, armor.HP, _Level, maxLevel, 0f, 0f );
			AddOptions( stats.RandomOptionData, armor.Class, _Level, _Options );
		}
		return stats;
	}

	/// <summary>
	/// The stats of an accessory at a level with its options; its whole-number stats grow by 2% a
	/// level, its rates stay as the table gives them.
	/// </summary>
	public AccessoryStats LoadAccessoryStats( int _Code, int _Level, ItemOptionData[] _Options )
	{
		AccessoryStats stats = new AccessoryStats();
		stats.Init();

		AccessoryData_TorraLor data = GetAccessoryData_Code( _Code );
		if( data == null )
			return stats;

		int maxLevel = MaxLevelOf( ItemType.eAccessory, data.Class );
		stats.AttackDamage = CombatFormula.GetItemLevelupStat( OptionType.NONE, data.AttackDamage, _Level, maxLevel, 0f, 0f );
		stats.Defense = CombatFormula.GetItemLevelupStat( OptionType.NONE, data.Defense, _Level, maxLevel, 0f, 0f );
		stats.HP = CombatFormula.GetItemLevelupStat( OptionType.NONE, data.HP, _Level, maxLevel, 0f, 0f );
		stats.HpRegen = CombatFormula.GetItemLevelupStat( OptionType.NONE, data.HpRegen, _Level, maxLevel, 0f, 0f );
		stats.CriticalRate = data.CriticalRate;
		stats.AttackSpeed_Plus = data.AttackSpeed_Plus;
		stats.HpSteal = data.HpSteal;
		AddOptions( stats.RandomOptionData, data.Class, _Level, _Options );
		return stats;
	}

	private int MaxLevelOf( ItemType _Type, int _Class )
	{
		SmithData data = GetSmithData( _Type, _Class );
		return data == null ? int.MaxValue : data.MaxLV;
	}

	/// <summary>
	/// Adds the random options, grown to the item level (CombatFormula), to _Stats. Dodge rate
	/// options are in 1/10000.
	/// </summary>
	private static void AddOptions( EquipStats _Stats, int _Class, int _Level, ItemOptionData[] _Options )
	{
		if( _Options == null )
			return;

		foreach( ItemOptionData option in _Options )
		{
			if( option == null || option.OptionDataType == OptionType.NONE )
				continue;

			int value = CombatFormula.GetGetRandomOptionItemLevelStat( _Level, _Class, option.OptionDataType, option.OptionDataValue );
			switch( option.OptionDataType )
			{
				case OptionType.Attack:		_Stats.AttackDamage += value;			break;
				case OptionType.Defence:	_Stats.Defense += value;				break;
				case OptionType.DodgeRate:	_Stats.DodgeRate += value * 0.0001f;	break;
			}
		}
	}

	/// <summary>
	/// Hands the combat power of two accessories (code, level, options) to _Result.
	/// </summary>
	public void CompareCombatPower_Accessory( int _CurCode, int _CurLevel, ItemOptionData[] _CurOptions,
	                                          int _NextCode, int _NextLevel, ItemOptionData[] _NextOptions,
	                                          Action<float, float> _Result )
	{
		float cur = (float)InGameData.GetCombatPower_Accessory( _CurCode, _CurLevel, _CurOptions );
		float next = (float)InGameData.GetCombatPower_Accessory( _NextCode, _NextLevel, _NextOptions );
		_Result( cur, next );
	}

	/// <summary>
	/// The attack, defence, HP and damage per second of a hero with that equipment; returns the
	/// full stat totals.
	/// </summary>
	public CombatPowerFullData Calculate_Attack_Defense_HP_Points( CharacterItemInfo _Info, out int _Attack, out int _Defense, out int _HP, out int _DPS )
	{
		CombatPowerFullData data = InGameData.GetCombatPower( _Info );
		_Attack = data.InGame_AttackDamage;
		_Defense = data.InGame_Defense;
		_HP = data.InGame_HP;
		_DPS = (int)( data.InGame_AttackDamage / data.InGame_AttackSpeed_Sec );
		return data;
	}

	#endregion

	#region Nude items

	private NudeItemData FindNudeItem( int _CharacterCode )
	{
		foreach( NudeItemData data in nudeItemData )
		{
			if( data.CharacterCode == _CharacterCode )
				return data;
		}
		return null;
	}

	/// <summary>
	/// A hero's bare equipment and maximum stats; null for an unknown hero.
	/// </summary>
	public ChaEquipInfo GetNudeItemData( int _CharacterCode )
	{
		NudeItemData data = FindNudeItem( _CharacterCode );
		if( data == null )
			return null;

		ChaEquipInfo info = new ChaEquipInfo();
		info.m_Nude_Weapon = data.Weapon;
		info.m_Nude_Armor = data.Armor;
		info.m_Nude_Helmet = data.Helmet;
		info.m_Nude_Glove = data.Glove;
		info.m_Nude_Boots = data.Boots;
		info.m_Max_HP = data.MaxHP;
		info.m_Max_ATK = data.MaxATK;
		info.m_Max_DEF = data.MaxDEF;
		info.m_Max_Speed = data.MaxSpeed;
		return info;
	}

	public ChaEquipInfo GetChaEquipInfoData( int _CharacterCode )
	{
		return GetNudeItemData( _CharacterCode );
	}

	/// <summary>
	/// True for the code of any hero's bare equipment.
	/// </summary>
	public bool CheckNudeItemCode( int _Code )
	{
		foreach( NudeItemData data in nudeItemData )
		{
			if( data.Weapon == _Code || data.Armor == _Code || data.Helmet == _Code || data.Glove == _Code || data.Boots == _Code )
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when the user's item with that ISN is bare equipment.
	/// </summary>
	public bool CheckNudeItemISN( long _ISN )
	{
		CItem item;
		if( DummyDataManager.Instance.GameUser.TotalInventory.TryGetValue( _ISN, out item ) )
			return CheckNudeItemCode( item.ItemCode );
		return false;
	}

	/// <summary>
	/// The ISN of the user's item with that code; -1 when the user has none.
	/// </summary>
	public long Nude_Item_Code_2_ISN( int _Code )
	{
		foreach( KeyValuePair<long, CItem> pair in DummyDataManager.Instance.GameUser.TotalInventory )
		{
			if( pair.Value.ItemCode == _Code )
				return pair.Key;
		}
		return -1L;
	}

	/// <summary>
	/// Fills each empty slot (code 0 or less) of a helper with the hero's bare item at level 1.
	/// </summary>
	public void SetNudeItemCode_HelperInfo( ref HelperInfo _Info )
	{
		NudeItemData nude = FindNudeItem( _Info.nCharacterCode );
		if( nude == null )
			return;

		if( _Info.nWeaponCode <= 0 )
		{
			_Info.nWeaponCode = nude.Weapon;
			_Info.nWeaponLevel = 1;
			_Info.nWeaponClass = ClassOf( nude.Weapon );
		}
		if( _Info.nBodyCode <= 0 )
		{
			_Info.nBodyCode = nude.Armor;
			_Info.nBodyLev = 1;
			_Info.nBodyClass = ClassOf( nude.Armor );
		}
		if( _Info.nHelmetCode <= 0 )
		{
			_Info.nHelmetCode = nude.Helmet;
			_Info.nHelmetLev = 1;
			_Info.nHelmetClass = ClassOf( nude.Helmet );
		}
		if( _Info.nGlovesCode <= 0 )
		{
			_Info.nGlovesCode = nude.Glove;
			_Info.nGlovesLev = 1;
			_Info.nGlovesClass = ClassOf( nude.Glove );
		}
		if( _Info.nShoesCode <= 0 )
		{
			_Info.nShoesCode = nude.Boots;
			_Info.nShoesLev = 1;
			_Info.nShoesClass = ClassOf( nude.Boots );
		}
	}

	private int ClassOf( int _Code )
	{
		DBInfomation_TorraLor data = GetData( _Code );
		return data == null ? 0 : data.Class;
	}

	/// <summary>
	/// Fills each empty equipment slot (code 0 or less) of a hero with its bare item at level 1.
	/// </summary>
	public void SetNudeItemCode_All( int _CharacterCode, ref CharacterItemInfo.SlotInfo _Weapon, ref CharacterItemInfo.SlotInfo _Body,
	                                 ref CharacterItemInfo.SlotInfo _Helmet, ref CharacterItemInfo.SlotInfo _Gloves, ref CharacterItemInfo.SlotInfo _Shoes )
	{
		NudeItemData nude = FindNudeItem( _CharacterCode );
		if( nude == null )
			return;

		SetNudeSlot( ref _Weapon, nude.Weapon );
		SetNudeSlot( ref _Body, nude.Armor );
		SetNudeSlot( ref _Helmet, nude.Helmet );
		SetNudeSlot( ref _Gloves, nude.Glove );
		SetNudeSlot( ref _Shoes, nude.Boots );
	}

	private void SetNudeSlot( ref CharacterItemInfo.SlotInfo _Slot, int _NudeCode )
	{
		if( _Slot.Code > 0 )
			return;

		_Slot.Clear();
		_Slot.Code = _NudeCode;
		_Slot.Level = 1;
		_Slot.Class = ClassOf( _NudeCode );
	}

	public void SetNudeItemCode_CharacterItemInfo( ref CharacterItemInfo _Info )
	{
		SetNudeItemCode_All( _Info.Character.Code, ref _Info.Weapon, ref _Info.Body, ref _Info.Helmet, ref _Info.Gloves, ref _Info.Shoes );
	}

	public void SetNudeItemCode_VisitUserSet( ref VisitUserSet _Set )
	{
		SetNudeItemCode_CharacterItemInfo( ref _Set.CharItemInfo );
	}

	#endregion

	#region Smithy

	public SmithData GetSmithData( ItemType _Type, int _Class )
	{
		foreach( SmithData data in smithData )
		{
			if( data.Type == _Type && data.Class == _Class )
				return data;
		}
		return null;
	}

	public int GetCombineCost( ItemType _Type, int _Class )
	{
		SmithData data = GetSmithData( _Type, _Class );
		return data == null ? 0 : data.CombineCost;
	}

	private EnchantRateData FindEnchantRate( int _MainClass, int _SubClass )
	{
		foreach( EnchantRateData data in enchantRateData )
		{
			if( data.MainClass == _MainClass && data.SubClass == _SubClass )
				return data;
		}
		return null;
	}

	private EnchantCostData FindEnchantCost( int _Class, int _Level )
	{
		foreach( EnchantCostData data in enchantCostData )
		{
			if( data.Class == _Class && data.Level == _Level )
				return data;
		}
		return null;
	}

	/// <summary>
	/// The enhance points a material of _SubClass gives an item of _MainClass (left unchanged when
	/// the table has no row).
	/// </summary>
	public void GetEnchantRate( ref int _Point, int _MainClass, int _SubClass )
	{
		EnchantRateData data = FindEnchantRate( _MainClass, _SubClass );
		if( data != null )
			_Point = data.Point;
	}

	public void GetEnchantRateGold( ref int _Gold, int _MainClass, int _SubClass )
	{
		EnchantRateData data = FindEnchantRate( _MainClass, _SubClass );
		if( data != null )
			_Gold = data.Gold;
	}

	public int GetEnchantCostGold( int _Class, int _Level )
	{
		EnchantCostData data = FindEnchantCost( _Class, _Level );
		return data == null ? 0 : data.Gold;
	}

	/// <summary>
	/// The level-up cost of an item of that class and level, as the texts the smithy shows.
	/// </summary>
	public void GetEnchantCost( ref string _Gold, ref string _HeavenStone, ref int _HeavenStoneType, int _Class, int _Level )
	{
		EnchantCostData data = FindEnchantCost( _Class, _Level );
		if( data == null )
			return;

		_Gold = data.Gold.ToString();
		_HeavenStone = data.HeavenStone.ToString();
		_HeavenStoneType = data.HeavenStoneType;
	}

	public float GetEnchantExpBonus( int _Class, int _Level )
	{
		EnchantCostData data = FindEnchantCost( _Class, _Level );
		return data == null ? 0f : data.ExpBonus;
	}

	/// <summary>
	/// The experience an item of that class needs to go from _Level to the next; 0 when the table
	/// has no row (no more levels).
	/// </summary>
	public int GetItemLevelUpExp( int _Class, int _Level )
	{
		EnchantCostData data = FindEnchantCost( _Class, _Level );
		return data == null ? 0 : data.LevelUpExp;
	}

	#endregion

	#region Monsters and stages

	/// <summary>
	/// The monster row of a model file name.
	/// </summary>
	public MonsterData_TorraLor GetStageMonsterData( string _ModelName )
	{
		foreach( MonsterData_TorraLor data in monsterData )
		{
			if( data.ModelPrefName == _ModelName )
				return data;
		}
		return null;
	}

	public MobStatsData GetMobStatsData_Level( int _Level )
	{
		foreach( MobStatsData data in mobStatsData )
		{
			if( data.Level == _Level )
				return data;
		}
		return null;
	}

	public AdventureRewardData GetAdventureRewardData( int _Mode, int _Chapter, int _Stage )
	{
		foreach( AdventureRewardData data in adventureRewardData )
		{
			if( data.nMode == _Mode && data.nChapter == _Chapter && data.nStage == _Stage )
				return data;
		}
		return null;
	}

	public RaidBossData GetRaidBossInfo( int _BossCode )
	{
		foreach( RaidBossData data in raidBossData )
		{
			if( data.Code == _BossCode )
				return data;
		}
		return null;
	}

	public StoryData GetStoryData( int _Code )
	{
		return Array.Find( storyData, data => data.code == _Code );
	}

	#endregion

	#region Missions

	public MissionData GetMissionData( int _Code )
	{
		return Array.Find( missionData, data => data.Code == _Code );
	}

	public MissionData[] GetAllMissionData()
	{
		return missionData;
	}

	/// <summary>
	/// The chapter (Zone) of a mission of that type; 0 when there is none.
	/// </summary>
	public int GetMissionChapter( int _Type, int _Code )
	{
		MissionData data = Array.Find( missionData, x => x.Type == _Type && x.Code == _Code );
		return data == null ? 0 : data.Zone;
	}

	public List<AchievementData> GetAchievementDataList()
	{
		return achievementData;
	}

	public int GetContentsOpenLevel( string _Name )
	{
		foreach( ContentsOpenData data in contentsOpenData )
		{
			if( data.Name == _Name )
				return data.Level;
		}
		return 0;
	}

	public SortedList<int, CatalogueInfo> GetCatalogueInfo( eCharacterCode _CharacterCode )
	{
		SortedList<int, CatalogueInfo> list = new SortedList<int, CatalogueInfo>();
		foreach( CatalogueRow row in catalogueData )
		{
			if( row.CharacterCode != _CharacterCode )
				continue;

			CatalogueInfo info = new CatalogueInfo();
			info.ItemCode = row.ItemCode;
			info.ItemName = row.ItemName;
			info.ItemIcon = row.ItemIcon;
			list[row.CatalogueID] = info;
		}
		return list;
	}

	#endregion

	#region Buffs

	/// <summary>
	/// The buff of that type code; -1 picks one of the random-pick buffs (RandomType above 0) at
	/// random. Null when there is none.
	/// </summary>
	public BuffData_TorraLor GetBuffItem( int _TypeCode )
	{
		if( _TypeCode == -1 )
		{
			List<BuffData_TorraLor> randoms = new List<BuffData_TorraLor>();
			foreach( BuffData_TorraLor data in UserBuybuffData )
			{
				if( data.RandomType > 0 )
					randoms.Add( data );
			}
			if( randoms.Count == 0 )
				return null;
			return randoms[UnityEngine.Random.Range( 0, randoms.Count )];
		}

		foreach( BuffData_TorraLor data in UserBuybuffData )
		{
			if( data.TypeCode == _TypeCode )
				return data;
		}
		return null;
	}

	/// <summary>
	/// The price of _Count buffs at a hero level (the row of the highest Level not above it).
	/// </summary>
	public int GetBuffCost( int _Level, int _Count )
	{
		int cost = 0;
		int best = int.MinValue;
		foreach( BuffCostData data in buffCostData )
		{
			if( data.Level <= _Level && data.Level > best )
			{
				best = data.Level;
				cost = data.Cost;
			}
		}
		return cost * _Count;
	}

	#endregion

	#region Guild and ranking rewards

	public GuildPlayReward GetGuildPlayReward( int _Index )
	{
		foreach( GuildPlayReward data in guildPlayReward )
		{
			if( data.Index == _Index )
				return data;
		}
		return null;
	}

	public List<GuildDayReward> GetGuildDayReward( string _Grade )
	{
		List<GuildDayReward> list = new List<GuildDayReward>();
		foreach( GuildDayReward data in guildDayReward )
		{
			if( data.Grade.ToString() == _Grade )
				list.Add( data );
		}
		return list;
	}

	/// <summary>
	/// The start of the grade band a day score is in: the highest Condition not above it (0 below
	/// the first band).
	/// </summary>
	public int GetGuildDayRewardCurrentCondition( int _Score )
	{
		int condition = 0;
		foreach( GuildDayReward data in guildDayReward )
		{
			if( data.Condition <= _Score && data.Condition > condition )
				condition = data.Condition;
		}
		return condition;
	}

	/// <summary>
	/// The end of the grade band a day score is in: the lowest Condition above it (the band start
	/// when the score is past the last band).
	/// </summary>
	public int GetGuildDayRewardRequireCondition( int _Score )
	{
		int condition = int.MaxValue;
		foreach( GuildDayReward data in guildDayReward )
		{
			if( data.Condition > _Score && data.Condition < condition )
				condition = data.Condition;
		}
		return condition == int.MaxValue ? GetGuildDayRewardCurrentCondition( _Score ) : condition;
	}

	/// <summary>
	/// The grade a day score has reached; 0 below the first band.
	/// </summary>
	public int GetGuildDayRewardGrade( int _Score )
	{
		int grade = 0;
		int best = int.MinValue;
		foreach( GuildDayReward data in guildDayReward )
		{
			if( data.Condition <= _Score && data.Condition > best )
			{
				best = data.Condition;
				grade = data.Grade;
			}
		}
		return grade;
	}

	public int GetGuildRequireExp( int _GuildLevel )
	{
		foreach( GuildLevelData data in guildLevelData )
		{
			if( data.Level == _GuildLevel )
				return data.RequireExp;
		}
		return 0;
	}

	public List<RankRewardData> GetRankRewardData( int _Type )
	{
		List<RankRewardData> list = new List<RankRewardData>();
		foreach( RankRewardData data in rankRewardData )
		{
			if( data.Type == _Type )
				list.Add( data );
		}
		return list;
	}

	#endregion

	#region Settings

	private int ConfigInt( string _Key )
	{
		string value;
		if( configData.TryGetValue( _Key, out value ) )
			return int.Parse( value, CultureInfo.InvariantCulture );
		return 0;
	}

	public int PVP_WinningStreakReqWinCount
	{
		get { return ConfigInt( "PVP_WinningStreakReqWinCount" ); }
	}

	public int PVP_TotalPoint
	{
		get { return ConfigInt( "PVP_TotalPoint" ); }
	}

	#endregion

	#region Sound and store

	/// <summary>
	/// Makes sure the audio controller knows the sound: it is added to the mode's category.
	/// </summary>
	public void SetAudioControllerData( EGameMode _Mode, string _SoundName )
	{
		AudioController controller = SingletonMonoBehaviour<AudioController>.Instance;
		if( controller == null || FindAudioItem( _Mode, _SoundName, -1 ) != null )
			return;

		AudioCategory category = Array.Find( controller.AudioCategories, x => x.Name == _Mode.ToString() );
		if( category == null )
		{
			category = new AudioCategory();
			category.Name = _Mode.ToString();
			List<AudioCategory> categories = new List<AudioCategory>( controller.AudioCategories );
			categories.Add( category );
			controller.AudioCategories = categories.ToArray();
		}

		AudioItem item = new AudioItem();
		item.Name = _SoundName;
		List<AudioItem> items = new List<AudioItem>( category.AudioItems );
		items.Add( item );
		category.AudioItems = items.ToArray();
	}

	/// <summary>
	/// The audio controller's item of that name; _Index picks one of several of the same name
	/// (-1 the first). Null when there is none.
	/// </summary>
	public AudioItem FindAudioItem( EGameMode _Mode, string _SoundName, int _Index )
	{
		AudioController controller = SingletonMonoBehaviour<AudioController>.Instance;
		if( controller == null )
			return null;

		int found = 0;
		foreach( AudioCategory category in controller.AudioCategories )
		{
			foreach( AudioItem item in category.AudioItems )
			{
				if( item.Name != _SoundName )
					continue;
				if( _Index < 0 || found == _Index )
					return item;
				found++;
			}
		}
		return null;
	}

	/// <summary>
	/// Opens the gold store on the next frame.
	/// </summary>
	public IEnumerator coStoreGold()
	{
		yield return null;
		if( UITopManager.Instance != null )
			UITopManager.Instance.OnStorePopupGold();
	}

	#endregion
}
