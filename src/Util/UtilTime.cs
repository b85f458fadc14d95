/*
 * Estimates the server's current time and converts epoch milliseconds. It also does countdown
 * arithmetic, checks inventory caps, shows cap alerts and starts the main background music. The
 * shared serverTime pairs a server timestamp with the client clock reading taken when it arrived.
 * GetMoveTime and getRechargeTime measure against that estimate, while calculateIsExpired uses the
 * device UTC clock.
 */
using System;

/// <summary>
/// 유틸리티 Time 용
/// </summary>
namespace Util
{
		public class UtilTime
		{
				public class ServerTime
				{
						/// <summary>
						/// Until CurServerTime is assigned, this holds the device UTC time at
						/// construction, and curClientTime is zero.
						/// </summary>
						private DateTime curServerTime = DateTime.UtcNow;
						private float curClientTime;

						public DateTime CurServerTime {
								get {
										return curServerTime;
								}
								set {
										curServerTime = value;
								}
						}

						public float CurClientTime {
								get {
										return curClientTime;
								}
								set {
										curClientTime = value;
								}
						}

						/// <summary>
						/// Adds the client seconds elapsed since the sync, so both properties must
						/// be set from the same moment. For example, server 12:00:00 with
						/// CurClientTime 100 and realtimeSinceStartup 130 gives 12:00:30.
						/// </summary>
						public DateTime Now{
							get{
								return curServerTime + TimeSpan.FromSeconds((float)UnityEngine.Time.realtimeSinceStartup - curClientTime);
							}
						}
				}

				public static ServerTime serverTime = new ServerTime ();

				public static DateTime ConvertLocalTime (long inMSec)
				{
						// Returns the same UTC-kind value as ConvertUtcTime, with no time-zone
						// shift.
						return ConvertUtcTime (inMSec);
				}

				//UTC 타임
				public static DateTime ConvertUtcTime (long inMSec)
				{
						// inMSec counts milliseconds from the Unix epoch, so 1500 is one and a
						// half seconds past it. An out-of-range value makes AddMilliseconds throw;
						// that case is reported to Crittercism and DateTime.MinValue is returned.
						DateTime dt = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
						try {
								return dt.AddMilliseconds (inMSec); 
						} catch (Exception e) {
								CrittercismAndroid.LeaveBreadcrumb ("" + inMSec);
								CrittercismAndroid.LogHandledException (e);
								return DateTime.MinValue;
						}
				}

				public static long CovertServerUtcMSec (DateTime inDateTime)
				{
						// The cast drops any fractional millisecond.
						return (long)(inDateTime.Subtract (new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc))).TotalMilliseconds;
				}

				#region PlayTimeCalculate

				//시간을 계산해서 TimeSpan을 반환한다.
				public static TimeSpan GetMoveTime( DateTime time )
				{
					return serverTime.Now-time;
				}
				
				public static TimeSpan getRechargeTime(DateTime useTime, int rechargeTime)
				{
					TimeSpan moveTime = GetMoveTime(useTime);
					
					TimeSpan rechargeTimeResult = new TimeSpan(0,rechargeTime,0);
					
					// Remaining equals the recharge minutes minus the elapsed time. With
					// rechargeTime 10, a use 4 minutes ago gives 6 minutes, and a use 12 minutes
					// ago gives minus 2, meaning the recharge is done.
					long movedRechargeTime = rechargeTimeResult.Ticks - moveTime.Ticks;
					
					TimeSpan returnTimeSpan = new TimeSpan(movedRechargeTime);
										
					return returnTimeSpan;
					
				}


				public static bool calculateIsExpired( long date, float fDelayTime )
				{
					bool isExpired = false;

					DateTime utc = default(DateTime);
					utc.GetDateTimeFormats();
					utc = DateTime.UtcNow;

					DateTime convertTime = ConvertLocalTime( date );
					
					TimeSpan timeSpan = convertTime-utc;
					
					bool isDaysNegative = timeSpan.Days>0 ? true : false;
					bool isHoursNegative = timeSpan.Hours>0 ? true : false;
					bool isMinutesNegative = timeSpan.Minutes>0 ? true : false;
					// A date 3 seconds past with fDelayTime 5 sums to 2, which is not expired; the
					// result counts as expired once the sum is zero or below.
					bool isSecondsNegative = ( timeSpan.TotalSeconds+fDelayTime>0 ) ? true : false;

					// Client에서 계산하는 시간과 Server에서 계산하는 시간의 오차를 보정한다, 따라서 Seconds 의 경우 오차가 발생할 수 있는 대비하여 fDelaySec 만큼 Delay 를 두어 오차 보정
					if( isSecondsNegative )
					{
						isExpired = false;
					}
					else
					{
						isExpired = true;
					}

					return isExpired;
				}

				public static ItemType ConvetItemTypeFromStoreItemDataItemType(StoreItemData.ItemType type)
				{
					// Store types without a case fall back to eCharacter.
					ItemType result = ItemType.eCharacter;
					switch( type )
					{
					case StoreItemData.ItemType.Gold:		result = ItemType.eGold;		break;
					case StoreItemData.ItemType.Crystal:	result = ItemType.eCrystal;		break;
					case StoreItemData.ItemType.Stamina:	result = ItemType.eSpStamina;		break;
					case StoreItemData.ItemType.Potion:		result = ItemType.ePotion;		break;
					case StoreItemData.ItemType.Weapon:		result = ItemType.eWeapon;		break;
					case StoreItemData.ItemType.Armor:		result = ItemType.eArmor;		break;
					case StoreItemData.ItemType.Accessory:	result = ItemType.eAccessory;	break;
					case StoreItemData.ItemType.FriendShip:	result = ItemType.eFriendShip;	break;
					case StoreItemData.ItemType.Character:	result = ItemType.eCharacter;	break;

					}
					return result;
				}
				public static bool IsPossibleToReceivedItem(ItemType type, int cnt)
				{
					// Becomes true when cnt plus the current amount exceeds the limit, meaning the
					// grant cannot be taken. For example, 900 held plus 200 against a limit of
					// 1000 gives true. Types without a case return false.
					bool isImpossibleToReceived = false;
					
					switch(type)
					{
					case ItemType.eGold:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.m_nGold>GlobalVar.LimitGoldCount ) ? true : false;
						break;
					case ItemType.eFriendShip:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.m_nFriendShip>GlobalVar.LimitFriendShop ) ? true : false;
						break;
					case ItemType.eWpnHeavenStone:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.WpnHeavenStone>GlobalVar.LimitHeavenStoneCount ) ? true : false;
						break;
					case ItemType.eSpStamina:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.SpPotionCount>GlobalVar.LimitSpPotionCount ) ? true : false;
						break;
					case ItemType.eBpStamina:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.BpStamina>GlobalVar.LimitBossRaidCnt ) ? true : false;
						break;
					case ItemType.ePotion:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.HealthPotion>GlobalVar.LimitPotionCount ) ? true : false;
						break;
					case ItemType.eGuildBattleTicket:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.BattleGuildLife>GlobalVar.LimitTicket ) ? true : false;
						break;
					case ItemType.eNormalBattleTicket:
						isImpossibleToReceived = ( cnt+DummyDataManager.Instance.GameUser.BattleNormalLife>GlobalVar.LimitTicket ) ? true : false;
						break;
					}					
					return isImpossibleToReceived;
				}

				public static void ShowMessageReceivedAlertBox(ItemType type)
				{
					string message = string.Empty;
					// Only these five types get a key. The box shows for any type under
					// UIAnchor_BottomRight, with a no-op callback.
					switch(type)
					{
					case ItemType.eGold:
						message = "Msg_GoldMax";
						break;
					case ItemType.eSpStamina:		
						message = "Msg_SpStaminaMax";
						break;
					case ItemType.eFriendShip:
						message = "Msg_FriendShipMax";
						break;
					case ItemType.eWpnHeavenStone:	
						message = "Msg_WpnHeavenStoneMax";
						break;
					case ItemType.ePotion:	
						message = "Msg_PotionMax";
						break;
					}
					MessageBox msgBox = MessageBox.Show("", StringTable.Get(message), true, () => { }, null, UnityEngine.GameObject.Find("UIAnchor_BottomRight"));
					
				}
				#endregion PlayTimeCalculate

				public static void playMainSound()
				{
					string soundname = "SND_BGM_Main01";
					if (DataManager.Instance == null) {
						return;	}
					
					DataManager.Instance.SetAudioControllerData (EGameMode.E_GM_MAX, soundname);
					AudioItem item = DataManager.Instance.FindAudioItem (EGameMode.E_GM_MAX, soundname, -1);
					//현재 메인 음악이면 무시한다.
					if (null != AudioController.GetCurrentMusic ()) {
						if (null != item && AudioController.GetCurrentMusic ().audioItem.Name.Equals (item.Name))
							return;
					}
					
					float volume = 1;
					if (null == item)
						return;
					
					// Muting goes through the item's own Volume while PlayMusic always gets 1.
					// Without an OptionManager the item's volume is left as it is.
					if (null != OptionManager.Instance) {
						if (OptionManager.Instance.IsEnableBgmSound) {
							item.Volume = volume;
						} else {
							item.Volume = 0;
						}
					}
					if (SingletonMonoBehaviour<AudioController>.Instance != null) {
						AudioObject obj = AudioController.PlayMusic (item.Name, null, volume, 0f, 0f);
					}
				}

		}
}
