/*
 * Keeps one list of helper entries drawn from several sources: game friends, Kakao friends, guild
 * members, and recommended players from either the ranking service or server ranking rows. Each
 * add path skips a user whose friendUSN is already listed, fills a HelperInfo, passes it through
 * DataManager.SetNudeItemCode_HelperInfo and clears the sorted flag. The sorted view is built
 * lazily on read, ordered by attack combat power from highest to lowest. Removal works by
 * FriendType, so a refresh removes a category before re-adding it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HelperManager
{
	/// <summary>
	/// The single backing list that every add, remove and lookup uses. The HelperInfoList getter
	/// returns this same list, so a caller can change it without resetting sorted.
	/// </summary>
	private List<HelperInfo> helperInfoList = new List<HelperInfo>();
	public List<HelperInfo> HelperInfoList{
		get{
			return this.helperInfoList;
		}
	}
	
	/// <summary>
	/// Every add path sets this to false so that the next SortedHelperInfoList read sorts again.
	/// The getter sets it to true after sorting.
	/// </summary>
	bool sorted = false;
	/// <summary>
	/// Sorts the backing list in place only when it is flagged unsorted, then returns a new array
	/// from ToArray. Later changes to the list do not alter an array already handed out.
	/// </summary>
	public HelperInfo[] SortedHelperInfoList{
		get{
			if( sorted == false ) {
				Sort();
				sorted = true;
			}
			return helperInfoList.ToArray();
		}
	}
	
	/// <summary>
	/// Fetches recommendations for the default user's PlayerID and replaces the Recommend entries
	/// with them. ret runs on both the null-response path and the success path, so the caller is
	/// always called back.
	/// </summary>
	public void RequestRecommendFriendList(string gamecode, string rankmode, int nCount, int nRangeCount, Action ret)
	{
		string PlayerID = DummyDataManager.Instance.DefalutUserInfo.PlayerID;
		FenretoRankingRecommendFriendList.Request(gamecode, rankmode, PlayerID, nCount, nRangeCount, 0,  (res) => {
			if(res == null) {
				ret();
				return;
			}
			AddRecommendFriend(res);
			ret();	
		});	
	}
	
	/// <summary>
	/// Game and Kakao entries are removed first so that AddFriend's duplicate-USN check does not
	/// skip friends left over from the previous load. Game friends are added before Kakao ones, so
	/// a user who is in both keeps the Game entry. Sort reorders the list directly but leaves
	/// sorted false, because AddFriend reset it.
	/// </summary>
	public void RefreshGameAndKakao()
	{
		RemoveFriend(FriendType.Game);
		RemoveFriend(FriendType.Kakao);
		AddFriend(DummyDataManager.Instance.GetBuddy, FriendType.Game);
		AddFriend(DummyDataManager.Instance.GetKaKaoFriend, FriendType.Kakao);
		this.Sort();
	}
	
	/// <summary>
	/// Removal runs before the empty-array check, so an empty array still clears the old
	/// recommendations. A row is skipped if its usn is already listed (for example as a game
	/// friend) or if its weapon code is -1 after the item-code step.
	/// </summary>
	public void RefreshRecommendFriend(HttpGameServer.RankDataInfoOutput[] recommandFriendList)
	{
		RemoveFriend(FriendType.Recommend);
		
		if( recommandFriendList.Length == 0 ) {
			return;
		}
		
		foreach( var recommandFriend in recommandFriendList ) {
			
			if( helperInfoList.Exists( helper => helper.friendUSN == recommandFriend.usn ) ) {
				continue;
			}
			
			HelperInfo info = new HelperInfo();
			
			info.SetData(recommandFriend);
			
			DataManager.Instance.SetNudeItemCode_HelperInfo(ref info);
			
			// An entry whose weapon code is -1 after SetNudeItemCode_HelperInfo is dropped instead
			// of listed.
			if (info.nWeaponCode == -1)
				continue;
			
			helperInfoList.Add(info);
		}
		this.sorted = false;
	}
	
	/// <summary>
	/// Does nothing if DataManager has no instance. Otherwise it tags each friend in the dictionary
	/// with friendType, unless that usn is already present.
	/// </summary>
	public void AddFriend(SerializableDictionary<long, CFriendInfo> _Friend, FriendType friendType)
    {
		if(DataManager.Instance == null) return;
		
        foreach (var gamefriend in _Friend.Values)
        {
			if( helperInfoList.Exists( helper => helper.friendUSN == gamefriend.usn ) ) {
				continue;
			}
			
			HelperInfo info = new HelperInfo();

			info.SetData(gamefriend, friendType);
			
			DataManager.Instance.SetNudeItemCode_HelperInfo(ref info);
			
			if (info.nWeaponCode == -1)
				continue;
			
			helperInfoList.Add(info);
        }
		
		this.sorted = false;
    }
	
	/// <summary>
	/// Skips the local player, matched on m_GameUsn, and anyone already listed, so a guild member
	/// who is also a game friend keeps the earlier entry. Existing Guild entries are not removed
	/// first.
	/// </summary>
	public void AddGuildMember(HttpGameServer.GuildMemberEntity[] guildMembers)
	{
		for( int i = 0; i < guildMembers.Length; ++i ) {
			
			var guildMember = guildMembers[i];
			
			// 길드원 중에 자기자신은 제외.
			if( DummyDataManager.Instance.GameUser.m_GameUsn == guildMember.usn ) {
				continue;
			}
			if( helperInfoList.Exists( helper => helper.friendUSN == guildMember.usn ) ) {
				continue;
			}
			
			HelperInfo info = new HelperInfo();
			
			info.SetData(guildMember);
			
			DataManager.Instance.SetNudeItemCode_HelperInfo(ref info);
			
			if (info.nWeaponCode == -1)
				continue;
			
			helperInfoList.Add(info);
			
		}
		
		this.sorted = false;
	}
	
	/// <summary>
	/// Entries are built field by field from extraInfo.user, and friends with no extraInfo or user
	/// are skipped. Unlike the other add paths, these entries are kept whatever their weapon code.
	/// They are inserted at index 0, so adding A then B leaves the list starting B, A until it is
	/// sorted.
	/// </summary>
	public void AddRecommendFriend(List<FenretoRankingRecommendFriendList.Friend> recommandFriendList)
	{
		RemoveFriend(FriendType.Recommend);
		if(recommandFriendList.Count == 0)
			return;
		foreach( var recommandFriend in recommandFriendList ) {
			if(recommandFriend.extraInfo == null)
				continue;
			if(recommandFriend.extraInfo.user == null)
				continue;
			if(helperInfoList.Exists( helper => helper.friendUSN == recommandFriend.extraInfo.user.usn)) {
				continue;
			}
			HelperInfo info = new HelperInfo();
			int cI = recommandFriend.extraInfo.user.cI;
			info.friendUSN = recommandFriend.extraInfo.user.usn;
			info.nickName = recommandFriend.extraInfo.user.n;
			info.nCharacterCode = cI;
			info.friendType = FriendType.Recommend;
			var characterData = DataManager.Instance.GetCharacterData(cI, 1);
			info.characterName = characterData.Name;
			
			info.nCharacterLevel = recommandFriend.extraInfo.user.cL;
			
			// A character code other than these three leaves photo as it was.
			switch( cI ) {
			case 1000100: info.photo = "CharacterIcon_001"; break;
			case 1000200: info.photo = "CharacterIcon_002"; break;
			case 1000300: info.photo = "CharacterIcon_003"; break;
			}
			info.nWeaponCode = recommandFriend.extraInfo.user.wI;
			info.nWeaponLevel = recommandFriend.extraInfo.user.wL;
			info.WeaponOptionDataArray = recommandFriend.extraInfo.user.WeaponOptionDataArray;
			// Each equipment class is looked up only for a positive code. If the table has no row,
			// the class field stays unchanged.
			if(recommandFriend.extraInfo.user.wI > 0)
			{
				WeaponData_TorraLor wd =  DataManager.Instance.GetWeaponData_Code(recommandFriend.extraInfo.user.wI);
				if(wd != null)
				{
					info.nWeaponClass = wd.Class;
				}
			}
			info.nBodyCode = recommandFriend.extraInfo.user.mI;
			info.nBodyLev = recommandFriend.extraInfo.user.mL;
			info.BodyOptionDataArray = recommandFriend.extraInfo.user.BodyOptionDataArray;
			if(recommandFriend.extraInfo.user.mI > 0)
			{
				ArmorData_TorraLor ad = DataManager.Instance.GetArmorData_Code(recommandFriend.extraInfo.user.mI);
				if(ad != null)
				{
					info.nBodyClass = ad.Class;	
				}
			}
			info.nHelmetCode = recommandFriend.extraInfo.user.hI;
			info.nHelmetLev = recommandFriend.extraInfo.user.hL;
			info.HelmetOptionDataArray = recommandFriend.extraInfo.user.HelmetOptionDataArray;
			if(recommandFriend.extraInfo.user.hI > 0)
			{
				ArmorData_TorraLor ad = DataManager.Instance.GetArmorData_Code(recommandFriend.extraInfo.user.hI);
				if(ad != null)
				{
					info.nHelmetClass = ad.Class;	
				}
			}
			info.nGlovesCode = recommandFriend.extraInfo.user.aI;
			info.nGlovesLev = recommandFriend.extraInfo.user.aL;
			info.GlovesOptionDataArray = recommandFriend.extraInfo.user.GlovesOptionDataArray;
			if(recommandFriend.extraInfo.user.aI > 0)
			{
				ArmorData_TorraLor ad = DataManager.Instance.GetArmorData_Code(recommandFriend.extraInfo.user.aI);
				if(ad != null)
				{
					info.nGlovesClass = ad.Class;	
				}
			}
			info.nShoesCode = recommandFriend.extraInfo.user.bI;
			info.nShoesLev = recommandFriend.extraInfo.user.bL;
			info.ShoesOptionDataArray = recommandFriend.extraInfo.user.ShoesOptionDataArray;
			if(recommandFriend.extraInfo.user.bI > 0)
			{
				ArmorData_TorraLor ad = DataManager.Instance.GetArmorData_Code(recommandFriend.extraInfo.user.bI);
				if(ad != null)
				{
					info.nShoesClass = ad.Class;	
				}
			}
			info.nAccessoryCode = recommandFriend.extraInfo.user.nI;
			info.nAccessoryLevel = recommandFriend.extraInfo.user.nL;
			info.AccessoryOptionDataArray = recommandFriend.extraInfo.user.AccessoryOptionDataArray;
			if(recommandFriend.extraInfo.user.nI > 0)
			{
				ArmorData_TorraLor ad = DataManager.Instance.GetArmorData_Code(recommandFriend.extraInfo.user.nI);
				if(ad != null)
				{
					info.nAccessoryClass = ad.Class;	
				}
			}
			// Runs after every field is filled, because it receives the whole entry by reference.
			DataManager.Instance.SetNudeItemCode_HelperInfo(ref info);
			
			helperInfoList.Insert(0, info);
		}
		this.sorted = false;
	}

	/// <summary>
	/// Returns the first entry with the given USN, or null. All test helpers use USN 0, so a lookup
	/// of 0 finds only the first of them.
	/// </summary>
	public HelperInfo GetHelperInfo(long usn)
	{
		var data = helperInfoList.Find(data2 => data2.friendUSN == usn);
		if(data == null) return null;
		return data;
	}
	
	private void Sort()
	{
		// Comparing helper2 against helper1 gives descending order, so powers 50, 80, 20 become
		// 80, 50, 20. List.Sort is not stable, so helpers with equal power may swap places.
		helperInfoList.Sort(delegate(HelperInfo helper1, HelperInfo helper2) { return helper2.CombatData.CombatPower_ATK.CompareTo(helper1.CombatData.CombatPower_ATK); });
	}
	
	/// <summary>
	/// FriendType.Max empties the whole list; any other value removes only that category. sorted is
	/// left alone because removal keeps the order of the remaining entries.
	/// </summary>
	public void RemoveFriend(FriendType friendType)
	{
		if(friendType == FriendType.Max) {
			helperInfoList.Clear();
			return;
		}
		var len =helperInfoList.RemoveAll(i => i.friendType == friendType);
	}
	
	
	
	
	/// <summary>
	/// Adds ten entries for each of four types, 40 in all. Characters alternate between two codes
	/// by even or odd index, power and level equal the index, and the weapon code is fixed. These
	/// entries bypass the duplicate check and SetNudeItemCode_HelperInfo.
	/// </summary>
	public void AddTestHelper()
	{
		Action<FriendType, string> Test = delegate(FriendType friendType, string nickName) {
		
			const int Count = 10;
	        for (int i = 0; i < Count; ++i)
	        {
				HelperInfo info = new HelperInfo();
				info.friendUSN = 0;
				info.friendType = friendType;
				info.nickName = nickName + i; 
					if(i % 2 == 0) {
						info.nCharacterCode = 1000100;
					}
					else {
						info.nCharacterCode = 1000200;
					}
	            switch( info.nCharacterCode ) {
				case 1000100: info.photo = "CharacterIcon_001"; break;
				case 1000200: info.photo = "CharacterIcon_002"; break;
				case 1000300: info.photo = "CharacterIcon_003"; break;
				}
				var characterData = DataManager.Instance.GetCharacterData(info.nCharacterCode, 1);
				info.characterName = characterData.Name;
				
				info.nPower = i;
				info.nCharacterLevel = i;
				info.nWeaponCode = 2000014;
				helperInfoList.Add(info);
	        }
		
		};
		
		
		Test(FriendType.Recommend, "추천 친구");
		Test(FriendType.Kakao	 , "카카오 친구");
		Test(FriendType.Game	 , "게임 친구");
		Test(FriendType.Guild	 , "길드원");

		this.sorted = false;
	}
}
