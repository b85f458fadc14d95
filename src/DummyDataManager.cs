using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The client's store of the signed-in user and his session: login info, the game data
/// (GameUser), the achievement progress, the friend lists, the mail counters, and the name of the
/// map being loaded. One instance at a time: the constructor makes it the Instance, and the boot
/// sets Instance to null to drop it.
/// </summary>
public class DummyDataManager
{
	public static DummyDataManager Instance;

	/// <summary>
	/// Who is signed in and where his login stands.
	/// </summary>
	[Serializable]
	public class UserInfo
	{
		public string	PlayerID = string.Empty;
		public string	SessionID = string.Empty;
		public string	nickName = string.Empty;
		/// <summary>
		/// The server's login step, e.g. GlobalString.LoginStepDone once the first login is over.
		/// </summary>
		public string	LoginStep = string.Empty;
	}

	/// <summary>
	/// The player's achievement and mission progress, keyed by achievement code.
	/// </summary>
	public class AchievementTable
	{
		// CAchievementList.check
		const int IN_PROGRESS	= 0;
		const int COMPLETED		= 1;
		const int RECEIVED		= (int)AchievementEnums.eProceedState.Receipt;

		Dictionary<int, CAchievementList> m_List = new Dictionary<int, CAchievementList>();

		/// <summary>
		/// A record whose count reaches its mission's goal (Param1) becomes completed.
		/// </summary>
		static void CheckComplete( CAchievementList _data )
		{
			MissionData mission = DataManager.Instance.GetMissionData( _data.code );
			if( mission != null && 0 < mission.Param1 && mission.Param1 <= _data.count )
				_data.check = COMPLETED;
		}

		public void ClearAchieveList()
		{
			m_List.Clear();
		}

		public void AddAchievement( int _code, CAchievementList _data )
		{
			m_List[ _code ] = _data;
		}

		/// <summary>
		/// The record of this table type and mission type, preferring one whose reward is not yet
		/// received; null when there is none.
		/// </summary>
		public CAchievementList GetCurrentAchieve( int _type, int _missionType )
		{
			CAchievementList found = null;
			foreach( CAchievementList data in m_List.Values )
			{
				if( data.type != _type || data.missionType != _missionType )
					continue;
				if( found == null || ( found.check == RECEIVED && data.check != RECEIVED ) )
					found = data;
			}
			return found;
		}

		public CAchievementList GetCurrentAchieveByCode( int _code )
		{
			CAchievementList data;
			m_List.TryGetValue( _code, out data );
			return data;
		}

		/// <summary>
		/// True when some achievement is completed and its reward not yet received.
		/// </summary>
		public bool GetCompleteAchieve()
		{
			foreach( CAchievementList data in m_List.Values )
			{
				if( data.check == COMPLETED )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Counts one more for every record of this type and mission type in progress.
		/// </summary>
		public void AccumulateAchievement( int _type, int _missionType )
		{
			foreach( CAchievementList data in m_List.Values )
			{
				if( data.type == _type && data.missionType == _missionType && data.check == IN_PROGRESS )
				{
					data.count++;
					CheckComplete( data );
				}
			}
		}

		public void AccumulateAchievement( CHARACTER_ACHIEVEMENT _type, ACHIEVEMENT _missionType )
		{
			AccumulateAchievement( (int)_type, (int)_missionType );
		}

		/// <summary>
		/// Records a one-time achievement: the count of every record of this type and mission type
		/// in progress rises to _value when it is lower. _condition is what was reached (an item
		/// level, a chapter); the client record keeps only the count, so it is not stored.
		/// </summary>
		public void OneTimeAchievement( int _type, int _missionType, int _value, int _condition = 0 )
		{
			foreach( CAchievementList data in m_List.Values )
			{
				if( data.type != _type || data.missionType != _missionType || data.check != IN_PROGRESS )
					continue;
				if( data.count < _value )
					data.count = _value;
				CheckComplete( data );
			}
		}

		public void OneTimeAchievement( CHARACTER_ACHIEVEMENT _type, ACHIEVEMENT _missionType, int _value, int _condition = 0 )
		{
			OneTimeAchievement( (int)_type, (int)_missionType, _value, _condition );
		}
	}

	public UserInfo			DefalutUserInfo = new UserInfo();
	public CGamer			GameUser = new CGamer();
	public AchievementTable	AchievementList = new AchievementTable();

	// friends
	SerializableDictionary<long, CFriendInfo> m_Buddy = new SerializableDictionary<long, CFriendInfo>();
	SerializableDictionary<long, CFriendInfo> m_WaitFriend = new SerializableDictionary<long, CFriendInfo>();
	SerializableDictionary<long, CFriendInfo> m_KaKaoFriend = new SerializableDictionary<long, CFriendInfo>();
	public int				buddyCnt;
	public DateTime			UpdateFriendListTime;
	public DateTime			ReloadAll_ReciveTime;
	public eGAME_FRIEND_SORT_TYPE m_GameFriend_Sort_Type = eGAME_FRIEND_SORT_TYPE.GAME_FRIEND_SORT_NAME;
	/// <summary>
	/// 1 sorts ascending, anything else descending.
	/// </summary>
	public int				m_GameFriend_Sort_Name = 1;
	public int				m_GameFriend_Sort_Login = 1;

	// mail counters
	public int				friendshipPostCnt;
	public int				ticketPostCnt;
	public int				giftPostCnt;
	public int				lotteryPostCnt;

	// in-game
	public int				BossAppearDepth;
	public int				BossDeadCount;
	public bool				wannaBeStrong;
	public int				ToolTip_Name_Additional;

	// connection state
	public bool				m_bConnected;
	public bool				m_bSocialConnected;
	public bool				m_bSnsConnection;

	string					m_LoadingMapName = string.Empty;

	/// <summary>
	/// A new store for the player _pid; it becomes the Instance.
	/// </summary>
	public DummyDataManager( string _pid )
	{
		DefalutUserInfo.PlayerID = _pid;
		Instance = this;
	}

	/// <summary>
	/// The signed-in player reconnects: the store is kept and marked connected under _pid.
	/// </summary>
	public void SetConnectOption( string _pid )
	{
		DefalutUserInfo.PlayerID = _pid;
		m_bConnected = true;
	}

	public void connectSocialAccount()
	{
		m_bSocialConnected = true;
	}

	public void setSnsConncetion()
	{
		m_bSnsConnection = true;
	}

	/// <summary>
	/// Takes in the player's record of the login: his USN, the nickname, the full reload's currencies
	/// and items, the inventory's capacities, the heroes with the gear they wear, the story and
	/// adventure progress, the hero in use, whether it is the day's first login and the battle
	/// tickets (the lobby recharges them).
	/// </summary>
	public void SetLoginData( HttpGameServer.ProtocolPlayerLoginAll.Res _res )
	{
		GameUser.m_GameUsn = _res.usn;
		DefalutUserInfo.nickName = _res.nickName;
		GameUser.m_NickName = _res.nickName;
		GameUser.ReloadData( _res );
		GameUser.m_nProgressingStoryChapter = _res.storyChapter;
		GameUser.m_nProgressingStoryStage = _res.storyStage;
		GameUser.m_nProgressingChapter = _res.adventureChapter;
		GameUser.m_nProgressingStage = _res.adventureStage;
		GameUser.m_iFirstLogin = _res.firstLogin;
		GameUser.m_bAttendanceFirstShow = 0 < _res.firstLogin;
		GameUser.BattleNormalLife = _res.life1vs1;
		GameUser.BattleNormalLifeMax = _res.lifeMax;
		GameUser.UseBattleNormalLifeTime = Util.UtilTime.ConvertLocalTime(_res.lifeTime);
		GameUser.m_nMaxInvenWeapon = _res.maxInvenWeapon;
		GameUser.m_nMaxInvenArmor = _res.maxInvenArmor;
		GameUser.m_nMaxInvenAccessory = _res.maxInvenAccessory;
		GameUser.m_nMaxInvenPet = _res.maxInvenPet;

		GameUser.GetCharacterInven.Clear();
		if( _res.characterList != null )
		{
			foreach( HttpGameServer.ProtocolPlayerLoginAll.Character hero in _res.characterList )
			{
				CCharacter character = new CCharacter( hero.csn, hero.characterCode, hero.level );
				character.m_nCurrentExpPoint = hero.exp;
				GameUser.AddCharacter( hero.characterCode, character );
			}
		}

		InGameData.CharItemInfo.Character.Code = _res.currentCharacter;
		InGameData.CurrentCharacterCSN = _res.currentCharacter;
		CCharacter current = GetMyCurrentCharater();
		if( current != null )
		{
			current.m_byEquip = 1;
			InGameData.mainCharacterCode = current.ItemCode;
			InGameData.mainCharacterLev = current.ItemLevel;
			InGameData.CharItemInfo.Character.Level = current.ItemLevel;
			InGameData.CharItemInfo.Character.Exp = current.m_nCurrentExpPoint;
		}
		foreach( CItem item in GameUser.TotalInventory.Values )
			WearItem( item );
	}

	/// <summary>
	/// Puts a worn item (its EquipCharacterCode) in its wearer's slot, and for the hero in use in
	/// the game's item info too, as the inventory's Equipment does.
	/// </summary>
	void WearItem( CItem item )
	{
		CCharacter wearer;
		if( item.EquipCharacterCode <= 0 || !GameUser.GetCharacterInven.TryGetValue( item.EquipCharacterCode, out wearer ) )
			return;
		bool inUse = item.EquipCharacterCode == InGameData.CharItemInfo.Character.Code;
		CharacterItemInfo info = InGameData.CharItemInfo;
		switch( item.type )
		{
		case ItemType.eWeapon:
			wearer.m_nWeaponISN = item.ISN;
			if( inUse )
			{
				info.Weapon.InputData( item );
				InGameData.WeaponType = DataManager.Instance.GetWeaponData_Code( item.ItemCode ).Type;
			}
			break;
		case ItemType.eArmor:
			switch( (eArmorType)DataManager.Instance.GetArmorData_Code( item.ItemCode ).Category1 )
			{
			case eArmorType.Helmet:	wearer.m_nHelmetISN = item.ISN;	if( inUse ) info.Helmet.InputData( item ); break;
			case eArmorType.Body:	wearer.m_nBodyISN = item.ISN;	if( inUse ) info.Body.InputData( item ); break;
			case eArmorType.Gloves:	wearer.m_nGlovesISN = item.ISN;	if( inUse ) info.Gloves.InputData( item ); break;
			case eArmorType.Shoes:	wearer.m_nShoesISN = item.ISN;	if( inUse ) info.Shoes.InputData( item ); break;
			}
			break;
		case ItemType.eAccessory:
			wearer.m_nAccessoryISN = item.ISN;
			if( inUse ) info.Accessory.InputData( item );
			break;
		case ItemType.ePet:
			if( inUse ) info.Pet.InputData( item );
			break;
		}
	}

	/// <summary>
	/// The character in use (the one InGameData.CharItemInfo.Character.Code names), or null when it
	/// is not owned.
	/// </summary>
	public CCharacter GetMyCurrentCharater()
	{
		CCharacter character;
		GameUser.GetCharacterInven.TryGetValue( InGameData.CharItemInfo.Character.Code, out character );
		return character;
	}

	#region friends
	public SerializableDictionary<long, CFriendInfo> GetBuddy
	{
		get { return m_Buddy; }
	}
	/// <summary>
	/// Friend requests waiting for an answer.
	/// </summary>
	public SerializableDictionary<long, CFriendInfo> GetWaitFriend
	{
		get { return m_WaitFriend; }
	}
	public SerializableDictionary<long, CFriendInfo> GetKaKaoFriend
	{
		get { return m_KaKaoFriend; }
	}

	public void BuddyFriendRemove( long _usn )
	{
		m_Buddy.Remove( _usn );
	}

	/// <summary>
	/// Replaces the friend and pending lists with the server's answer and notes the time.
	/// </summary>
	public void ResultProcBuddyList( HttpGameServer.ProtocolBuddyList.Res _res )
	{
		m_Buddy.Clear();
		if( _res.buddyList != null )
		{
			foreach( CFriendInfo info in _res.buddyList )
				m_Buddy[ info.usn ] = info;
		}
		m_WaitFriend.Clear();
		if( _res.waitList != null )
		{
			foreach( CFriendInfo info in _res.waitList )
				m_WaitFriend[ info.usn ] = info;
		}
		UpdateFriendListTime = Util.UtilTime.serverTime.Now;
	}
	#endregion friends

	#region loading map
	/// <summary>
	/// Remembers the map whose load has begun, so a second request for it is ignored.
	/// </summary>
	public void setloadingMapName( string _mapName )
	{
		m_LoadingMapName = _mapName ?? string.Empty;
	}

	public bool isEqualsloadingMapName( string _mapName )
	{
		return m_LoadingMapName == ( _mapName ?? string.Empty );
	}

	public void initloadingMapName()
	{
		m_LoadingMapName = string.Empty;
	}
	#endregion loading map
}
