/*
 * Turns a flat list of CRM package rows into a type → season → group → item tree plus an item-code
 * lookup, and decides when to open the package buy window for the random and month-first event
 * types. LoadCurrentPackageEvent reads a saved "season/group/time" string from PlayerPrefs, and
 * CheckWindowCondition uses it to pick the season and group to show and to apply per-type reopen
 * rules before opening the window. A purchase goes from RequestBuyEventItem through the IAP
 * component on the window. On success the next group is saved, balances are reloaded, a summary is
 * shown, and the window is loaded again from the new progress. SetEventData must run before any
 * load, since every lookup walks the tree it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager
{
	private static EventManager instance;

	private static int seasonIndex;

	private static int groupIndex;

	private static int endTime;

	public bool isActiveEventWindow;

	/// <summary>
	/// Set after a successful random-package purchase so the next CheckWindowCondition skips the
	/// once-per-load gate; that call resets it to false.
	/// </summary>
	public bool reOpenRandomBuyWindow;

	/// <summary>
	/// Set after a successful month-first purchase so the next CheckWindowCondition skips the
	/// repeat-period check; that call resets it to false.
	/// </summary>
	public bool reOpenMonthFirstBuyWindow;

	private EventManager.EventData eventData;

	/// <summary>
	/// Item being bought, stored by ProcessIAPRealBuy and read when the success message lists its
	/// package contents.
	/// </summary>
	private EventManager.EventItemData currentEventItemData;

	/// <summary>
	/// Every CRM row keyed by itemCode; filled by SetEventData and read by GetCrmInfo and
	/// GetTotalCristal.
	/// </summary>
	private Dictionary<int, CrmInfo> CashItemList;

	/// <summary>
	/// Saved progress for the type being loaded; rebuilt with -1 defaults on each
	/// LoadCurrentPackageEvent call before the stored string is parsed.
	/// </summary>
	private EventManager.BuyEventPrefsData buyEventPrefsData;

	/// <summary>
	/// Type, season and group chosen by CheckWindowCondition or SetAllEventData; the purchase
	/// callbacks read them to build the saved progress string, so they must still describe the
	/// window the purchase came from.
	/// </summary>
	private EventManager.EventTypeData currentEventType;

	private EventManager.EventSeasonData currentEventSeason;

	private EventManager.EventGroupData currentEventGroup;

	/// <summary>
	/// Created on first access; nothing in this class clears it afterwards.
	/// </summary>
	public static EventManager Instance
	{
		get
		{
			if (EventManager.instance == null)
			{
				EventManager.instance = new EventManager();
			}
			return EventManager.instance;
		}
	}

	/// <summary>
	/// Rebuilds both the tree and the item-code map from scratch, so earlier data is dropped. Each
	/// row goes into both; Dictionary.Add throws ArgumentException if two rows share an itemCode,
	/// leaving the map partly filled.
	/// </summary>
	public void SetEventData(EventCRM inEventCrm)
	{
		this.eventData = new EventManager.EventData();
		this.CashItemList = new Dictionary<int, CrmInfo>();
		for (int i = 0; i < inEventCrm.list.Count; i++)
		{
			this.eventData.SetData(inEventCrm.list[i]);
			this.CashItemList.Add(inEventCrm.list[i].itemCode, inEventCrm.list[i]);
		}
	}

	public EventManager.EventData GetEventData()
	{
		return this.eventData;
	}

	/// <summary>
	/// Parses the code with int.Parse, which throws FormatException on non-numeric text, then
	/// indexes the map, so an unknown code throws KeyNotFoundException.
	/// </summary>
	public CrmInfo GetCrmInfo(string ItemCode)
	{
		return this.CashItemList[int.Parse(ItemCode)];
	}

	public CrmInfo GetCrmInfo(int ItemCode)
	{
		return this.CashItemList[ItemCode];
	}

	public int GetTotalCristal(string ItemCode)
	{
		return this.GetTotalCristal(int.Parse(ItemCode));
	}

	/// <summary>
	/// Sums the counts of the five package slots whose item code is 7000100; e.g. slots (7000100,
	/// 50), (other, 3), (7000100, 20) give 70, and a row with no such slot gives 0.
	/// </summary>
	public int GetTotalCristal(int ItemCode)
	{
		int num = 0;
		CrmInfo crmInfo = this.GetCrmInfo(ItemCode);
		if (crmInfo.packageItem1 == 7000100)
		{
			num += crmInfo.packageItemCnt1;
		}
		if (crmInfo.packageItem2 == 7000100)
		{
			num += crmInfo.packageItemCnt2;
		}
		if (crmInfo.packageItem3 == 7000100)
		{
			num += crmInfo.packageItemCnt3;
		}
		if (crmInfo.packageItem4 == 7000100)
		{
			num += crmInfo.packageItemCnt4;
		}
		if (crmInfo.packageItem5 == 7000100)
		{
			num += crmInfo.packageItemCnt5;
		}
		return num;
	}

	/// <summary>
	/// Random-type progress is one PlayerPrefs string of the form season/group/time, written after
	/// a purchase; an unset key reads as an empty string.
	/// </summary>
	public string ReadRandomEventData()
	{
		string @string = PlayerPrefs.GetString("PREFS_Group_Package_Event_Random");
		return @string;
	}

	public void WriteRandomEventData(string inData)
	{
		PlayerPrefs.SetString("PREFS_Group_Package_Event_Random", inData);
	}

	/// <summary>
	/// Month-first progress uses its own key with the same season/group/time format.
	/// </summary>
	public string ReadMonthFirstEventData()
	{
		string @string = PlayerPrefs.GetString("PREFS_Group_Package_Event_MonthFirst");
		return @string;
	}

	public void WriteMonthFirstEventData(string inData)
	{
		PlayerPrefs.SetString("PREFS_Group_Package_Event_MonthFirst", inData);
	}

	/// <summary>
	/// Sets the current selection directly with no window checks; the purchase callbacks will build
	/// their saved progress from these values.
	/// </summary>
	public void SetAllEventData(EventManager.EventTypeData inTypeData, EventManager.EventSeasonData inSeasonData, EventManager.EventGroupData inGroupData)
	{
		this.currentEventType = inTypeData;
		this.currentEventSeason = inSeasonData;
		this.currentEventGroup = inGroupData;
	}

	public void LoadCurrentPackageEvent(EventManager.EventCRM_Type inType)
	{
		// The random type loads when its content switch is on or, if off, when
		// GameClient.Instance._isViewLevel is true; every other type, month-first included, is
		// checked against the month-first switch.
		if (inType == EventManager.EventCRM_Type.e_Random)
		{
			if (!GameClient.Contents_On_Off_Data.Contents_On_Off_RandomPackage)
			{
				if (!GameClient.Instance._isViewLevel)
				{
					return;
				}
			}
		}
		else if (!GameClient.Contents_On_Off_Data.Contents_On_Off_MonthFirstPackage)
		{
			return;
		}
		// No window during the tutorial or while a mission notice is open.
		if (GlobalVar.isTutorialPlaying)
		{
			return;
		}
		if (UIManager.Instance.MissionNotice.obj != null)
		{
			return;
		}
		// Fresh -1 defaults so a missing or short saved string means no saved progress.
		this.buyEventPrefsData = new EventManager.BuyEventPrefsData();
		// Requires SetEventData to have run; a type with no CRM rows stops here.
		this.currentEventType = this.eventData.FindByType((int)inType);
		if (this.currentEventType == null)
		{
			return;
		}
		// Types other than random and month-first keep this empty string and so fall back to the
		// defaults.
		string text = string.Empty;
		EventManager.EventCRM_Type eventCRM_Type = inType;
		if (eventCRM_Type != EventManager.EventCRM_Type.e_Random)
		{
			if (eventCRM_Type == EventManager.EventCRM_Type.e_MonthFirst)
			{
				text = this.ReadMonthFirstEventData();
			}
		}
		else
		{
			text = this.ReadRandomEventData();
		}
		// An empty string splits to one element and keeps the defaults; "3/2/123456" splits into
		// three parts and is parsed. SetData reads three fields, so stored strings are expected to
		// hold all three.
		string[] array = text.Split(new char[]
		{
			'/'
		});
		if (array.Length > 1)
		{
			this.buyEventPrefsData.SetData(array);
		}
		this.CheckWindowCondition();
	}

	/// <summary>
	/// Chooses season and group from the saved progress, applies the per-type reopen rules, then
	/// opens the buy window only when server time lies inside the season's start and end dates.
	/// </summary>
	private void CheckWindowCondition()
	{
		// No saved progress, or progress from an older season: start at the latest season and its
		// first group, which has the lowest groupCode because the list is kept sorted. Example:
		// saved season 2 with seasons 2 and 5 present gives season 5. IsFirstLoad is set, which
		// gates later random loads.
		if (this.buyEventPrefsData.seasonValue < 0)
		{
			this.currentEventSeason = this.currentEventType.FindBySeasonCode(this.currentEventType.GetLatestSeasonCode());
			this.currentEventGroup = this.currentEventSeason.eventGroupDataList[0];
			InGameData.IsFirstLoad = true;
		}
		else if (this.buyEventPrefsData.seasonValue < this.currentEventType.GetLatestSeasonCode())
		{
			this.currentEventSeason = this.currentEventType.FindBySeasonCode(this.currentEventType.GetLatestSeasonCode());
			this.currentEventGroup = this.currentEventSeason.eventGroupDataList[0];
			InGameData.IsFirstLoad = true;
		}
		else
		{
			// Saved season equals or exceeds the latest code, so it is looked up exactly.
			this.currentEventSeason = this.currentEventType.FindBySeasonCode(this.buyEventPrefsData.seasonValue);
			// Saved season is not in the data (e.g. saved 7, only 2 and 5 exist): the saved string
			// is cleared and the load repeats, so the empty string yields defaults and the latest
			// season is taken.
			if (this.currentEventSeason == null)
			{
				if (this.currentEventType.type == 4)
				{
					this.WriteRandomEventData(string.Empty);
				}
				else if (this.currentEventType.type == 5)
				{
					this.WriteMonthFirstEventData(string.Empty);
				}
				this.LoadCurrentPackageEvent((EventManager.EventCRM_Type)this.currentEventType.type);
				return;
			}
			// A negative saved group starts at the season's first group.
			if (this.buyEventPrefsData.groupValue < 0)
			{
				this.currentEventGroup = this.currentEventSeason.eventGroupDataList[0];
			}
			else
			{
				// A saved group of 0 comes from a purchase in a group whose nextGroupCode is 0,
				// and no window opens. On the main stage the call instead shows attendance once,
				// when m_iFirstLogin is positive and m_bAttendanceFirstShow is set, or else the
				// connection popup for tutorial 200014 if that tutorial is incomplete and
				// tempBlockCIDConnectionFlag is false.
				if (this.buyEventPrefsData.groupValue == 0)
				{
					bool flag = GameClient.Instance.CurrentStage == UIStats.e_MAIN;
					if (flag)
					{
						bool flag2 = 0 < DummyDataManager.Instance.GameUser.m_iFirstLogin && DummyDataManager.Instance.GameUser.m_bAttendanceFirstShow;
						if (flag2)
						{
							UIBackButton.Instance.SetStage(true, UIStats.e_ATTENDANCE);
							DummyDataManager.Instance.GameUser.m_bAttendanceFirstShow = false;
						}
						else
						{
							bool flag3 = !TutorialManager.Instance.IsCompleteTutorial(200014);
							if (flag3)
							{
								bool tempBlockCIDConnectionFlag = GlobalVar.tempBlockCIDConnectionFlag;
								if (!tempBlockCIDConnectionFlag)
								{
									UIManager.Instance.showCID_connectionPopup_Tutorial();
									TutorialManager.Instance.RequestCompleteTutorialAchievement(200014);
								}
							}
						}
					}
					return;
				}
				// Otherwise continue at the saved group; FindByGroupCode returns null if it is
				// absent.
				this.currentEventGroup = this.currentEventSeason.FindByGroupCode(this.buyEventPrefsData.groupValue);
			}
			// Random type: unless reopening after a purchase, the window opens only while
			// IsFirstLoad is false, and opening sets it, so it shows at most once until something
			// clears IsFirstLoad.
			if (this.currentEventType.type == 4)
			{
				if (!this.reOpenRandomBuyWindow)
				{
					if (InGameData.IsFirstLoad)
					{
						return;
					}
					InGameData.IsFirstLoad = true;
				}
				this.reOpenRandomBuyWindow = false;
			}
			else
			{
				// Month-first: unless reopening, the saved purchase time is compared with server
				// time. On the same day of month the window stays shut while the hour difference
				// is below repeatPeriod or the minute difference is negative. Example: bought
				// 10:30, repeatPeriod 2; at 12:15 hours differ by 2 but minutes by -15, so shut;
				// at 12:40 it opens. Different days skip both checks.
				if (!this.reOpenMonthFirstBuyWindow)
				{
					DateTime dateTime = Util.UtilTime.ConvertUtcTime(this.buyEventPrefsData.endTimeValue);
					int num = Util.UtilTime.serverTime.Now.Hour - dateTime.Hour;
					int num2 = Util.UtilTime.serverTime.Now.Minute - dateTime.Minute;
					if (dateTime.Day == Util.UtilTime.serverTime.Now.Day)
					{
						if (num < this.currentEventSeason.repeatPeriod)
						{
							return;
						}
						if (num2 < 0)
						{
							return;
						}
					}
				}
				// Consuming the reopen flag here makes it bypass the gate for one load only.
				this.reOpenMonthFirstBuyWindow = false;
			}
		}
		// Season dates go through ConvertLocalTime and are compared with server time; outside
		// start..end nothing opens.
		DateTime dateTime2 = Util.UtilTime.ConvertLocalTime(this.currentEventSeason.startDate);
		DateTime dateTime3 = Util.UtilTime.ConvertLocalTime(this.currentEventSeason.endDate);
		if (Util.UtilTime.serverTime.Now < dateTime2)
		{
			return;
		}
		if (dateTime3 < Util.UtilTime.serverTime.Now)
		{
			return;
		}
		// The window is shown before its component is fetched; SetBuyEventWindow then receives the
		// chosen type, season and group.
		UIManager.Instance.BuyEventWindow.Show(true);
		BuyEventWindow component = UIManager.Instance.BuyEventWindow.obj.GetComponent<BuyEventWindow>();
		if (component == null)
		{
			return;
		}
		component.SetBuyEventWindow(this.currentEventType, this.currentEventSeason, this.currentEventGroup);
	}

	/// <summary>
	/// When the guest-warning switch is on and the user is a guest, the purchase starts only from
	/// the warning box's callback; otherwise it starts at once.
	/// </summary>
	public void RequestBuyEventItem(EventManager.EventItemData inEventItemData)
	{
		if (GameClient.Contents_On_Off_Data.Contents_On_Off_WarningMessageForGuestUser)
		{
			if (IxvaVelDraveLioHandler.Instance.IsGuest())
			{
				MessageBox messageBox = MessageBox.Show(null, StringTable.Get("GUEST_WARNING_MESSAGE"), true, delegate
				{
					this.ProcessIAPRealBuy(inEventItemData);
				}, MessageBox.PopupDepth.RefPrefab);
			}
			else
			{
				this.ProcessIAPRealBuy(inEventItemData);
			}
		}
		else
		{
			this.ProcessIAPRealBuy(inEventItemData);
		}
	}

	/// <summary>
	/// Raises the double-click guard first; the success, failure and cancel callbacks lower it
	/// again. The item is stored for the success message, and the IAP component on the buy window
	/// object runs the store purchase with its item code and market ID.
	/// </summary>
	private void ProcessIAPRealBuy(EventManager.EventItemData inEventItemData)
	{
		GlobalVar.preventCrystalDoubleClick = true;
		this.currentEventItemData = inEventItemData;
		if (null == UIManager.Instance.BuyEventWindow.obj)
		{
			return;
		}
		IxvaVelDraveLioIAP component = UIManager.Instance.BuyEventWindow.obj.GetComponent<IxvaVelDraveLioIAP>();
		component.BuyingItem(inEventItemData.itemCode, inEventItemData.marketItemID, string.Empty, new IxvaVelDraveLioIAP.ItemPurchaseRoutineCallbackFunc(this.ItemPurchaseRoutineCallbackFunc), new IxvaVelDraveLioIAP.ItemPurchaseFailCallbackFunc(this.ItemPurchaseFailCallbackFunc), new IxvaVelDraveLioIAP.ItemPurchaseCancelCallbackFunc(this.ItemPurchaseCancelCallbackFunc));
	}

	private void TestBuyRoutine()
	{
		if (null != UIManager.Instance.BuyEventWindow.obj)
		{
			BuyEventWindow component = UIManager.Instance.BuyEventWindow.obj.GetComponent<BuyEventWindow>();
			if (null != component)
			{
				component.CloseEventWindow(false);
			}
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append(this.currentEventSeason.seasonCode.ToString()).Append("/").Append(this.currentEventGroup.nextGroupCode.ToString()).Append("/").Append(Util.UtilTime.CovertServerUtcMSec(Util.UtilTime.serverTime.Now).ToString());
		if (this.currentEventType.type == 4)
		{
			this.WriteRandomEventData(stringBuilder.ToString());
		}
		else if (this.currentEventType.type == 5)
		{
			this.WriteMonthFirstEventData(stringBuilder.ToString());
		}
		this.RequestReloadCash(delegate
		{
			System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
			stringBuilder2.Append(StringTable.Get("MSG_PURCHASE_COMPLETE_1"));
			stringBuilder2.Append("\n");
			if (this.currentEventItemData.packageItem1 > 0)
			{
				stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem1, this.currentEventItemData.packageItemCnt1));
			}
			if (this.currentEventItemData.packageItem2 > 0)
			{
				stringBuilder2.Append(", ");
				stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem2, this.currentEventItemData.packageItemCnt2));
			}
			if (this.currentEventItemData.packageItem3 > 0)
			{
				stringBuilder2.Append(", ");
				stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem3, this.currentEventItemData.packageItemCnt3));
			}
			if (this.currentEventItemData.packageItem4 > 0)
			{
				stringBuilder2.Append(", ");
				stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem4, this.currentEventItemData.packageItemCnt4));
			}
			if (this.currentEventItemData.packageItem5 > 0)
			{
				stringBuilder2.Append(", ");
				stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem5, this.currentEventItemData.packageItemCnt5));
			}
			MessageBox messageBox = MessageBox.Show(null, stringBuilder2.ToString(), true, delegate
			{
				GlobalVar.preventCrystalDoubleClick = false;
				if (this.currentEventType.type == 4)
				{
					this.reOpenRandomBuyWindow = true;
					this.LoadCurrentPackageEvent(EventManager.EventCRM_Type.e_Random);
				}
				else if (this.currentEventType.type == 5)
				{
					this.reOpenMonthFirstBuyWindow = true;
					this.LoadCurrentPackageEvent(EventManager.EventCRM_Type.e_MonthFirst);
				}
				else if (UIManager.Instance.MainButton.obj != null)
				{
					UIMainButton component2 = UIManager.Instance.MainButton.obj.GetComponent<UIMainButton>();
					if (null != component2)
					{
						component2.UpdateEventPeriodBM();
					}
				}
			}, MessageBox.PopupDepth.RefPrefab);
		});
	}

	/// <summary>
	/// Invoked by the IAP component when a purchase finishes; the buy window is closed in both
	/// outcomes.
	/// </summary>
	private void ItemPurchaseRoutineCallbackFunc(bool isSuccess, string message, List<VerifyTransaction> gettingItemList)
	{
		if (null != UIManager.Instance.BuyEventWindow.obj)
		{
			BuyEventWindow component = UIManager.Instance.BuyEventWindow.obj.GetComponent<BuyEventWindow>();
			if (null != component)
			{
				component.CloseEventWindow(false);
			}
		}
		if (isSuccess)
		{
			IxvaVelTraceModule.Instance.AddTraceLine("EventManager.ItemPurchaseRoutineCallbackFunc TRUE");
			IxvaVelTraceModule.Instance.AddTraceLine(message);
			// Saves progress as season/nextGroup/server-time milliseconds, e.g. season 3 in a
			// group whose nextGroupCode is 2 gives "3/2/<msec>", so the next load opens group 2;
			// the key depends on type 4 or 5.
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(this.currentEventSeason.seasonCode.ToString()).Append("/").Append(this.currentEventGroup.nextGroupCode.ToString()).Append("/").Append(Util.UtilTime.CovertServerUtcMSec(Util.UtilTime.serverTime.Now).ToString());
			if (this.currentEventType.type == 4)
			{
				this.WriteRandomEventData(stringBuilder.ToString());
			}
			else if (this.currentEventType.type == 5)
			{
				this.WriteMonthFirstEventData(stringBuilder.ToString());
			}
			// The summary is built only after the ReloadAll response arrives.
			this.RequestReloadCash(delegate
			{
				System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
				stringBuilder2.Append(StringTable.Get("MSG_PURCHASE_COMPLETE_1"));
				stringBuilder2.Append("\n");
				if (this.currentEventItemData.packageItem1 > 0)
				{
					stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem1, this.currentEventItemData.packageItemCnt1));
				}
				if (this.currentEventItemData.packageItem2 > 0)
				{
					stringBuilder2.Append(", ");
					stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem2, this.currentEventItemData.packageItemCnt2));
				}
				if (this.currentEventItemData.packageItem3 > 0)
				{
					stringBuilder2.Append(", ");
					stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem3, this.currentEventItemData.packageItemCnt3));
				}
				if (this.currentEventItemData.packageItem4 > 0)
				{
					stringBuilder2.Append(", ");
					stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem4, this.currentEventItemData.packageItemCnt4));
				}
				if (this.currentEventItemData.packageItem5 > 0)
				{
					stringBuilder2.Append(", ");
					stringBuilder2.Append(InGameData.GetItemTextFromItemCode(this.currentEventItemData.packageItem5, this.currentEventItemData.packageItemCnt5));
				}
				// On confirm the guard drops; types 4 and 5 set their reopen flag and load again,
				// so CheckWindowCondition shows the next group without the once-per-load or
				// repeat-period gate; other types refresh the main button's period display.
				MessageBox messageBox = MessageBox.Show(null, stringBuilder2.ToString(), true, delegate
				{
					GlobalVar.preventCrystalDoubleClick = false;
					if (this.currentEventType.type == 4)
					{
						this.reOpenRandomBuyWindow = true;
						this.LoadCurrentPackageEvent(EventManager.EventCRM_Type.e_Random);
					}
					else if (this.currentEventType.type == 5)
					{
						this.reOpenMonthFirstBuyWindow = true;
						this.LoadCurrentPackageEvent(EventManager.EventCRM_Type.e_MonthFirst);
					}
					else if (UIManager.Instance.MainButton.obj != null)
					{
						UIMainButton component2 = UIManager.Instance.MainButton.obj.GetComponent<UIMainButton>();
						if (null != component2)
						{
							component2.UpdateEventPeriodBM();
						}
					}
				}, MessageBox.PopupDepth.RefPrefab);
			});
		}
		else
		{
			// The failure box lowers the guard on confirm, and the message is traced.
			MessageBox messageBox = MessageBox.Show("MSG_PURCHASE_FAIL_TITLE", string.Format(StringTable.Get("MSG_PURCHASE_FAIL_TEXT"), new object[0]), true, delegate
			{
				GlobalVar.preventCrystalDoubleClick = false;
			}, MessageBox.PopupDepth.RefPrefab);
			IxvaVelTraceModule.Instance.AddTraceLine("EventManager.ItemPurchaseRoutineCallbackFunc FALSE ELSE CASE");
			IxvaVelTraceModule.Instance.AddTraceLine(message);
		}
	}

	/// <summary>
	/// Lowers the guard without showing any message.
	/// </summary>
	private void ItemPurchaseFailCallbackFunc()
	{
		GlobalVar.preventCrystalDoubleClick = false;
	}

	/// <summary>
	/// A cancelled purchase shows the purchase-fail text and lowers the guard on confirm.
	/// </summary>
	private void ItemPurchaseCancelCallbackFunc()
	{
		MessageBox messageBox = MessageBox.Show(null, StringTable.Get("MSG_PURCHASE_FAIL_TEXT"), true, delegate
		{
			GlobalVar.preventCrystalDoubleClick = false;
		}, MessageBox.PopupDepth.RefPrefab);
	}

	/// <summary>
	/// Sends four reload requests together. The action runs from the ReloadAll callback alone;
	/// nothing here waits for the crystal, gold or heaven-stone replies, which each copy their
	/// counts into the game user when the response is not null.
	/// </summary>
	private void RequestReloadCash(Action action)
	{
		HttpGameServer.RequestReloadAll(delegate(HttpGameServer.ProtocolReloadAll.Res res)
		{
			action();
		});
		HttpGameServer.RequestReloadCrystal(delegate(HttpGameServer.ProtocolReloadCrystal.Res res)
		{
			if (res == null)
			{
				return;
			}
			DummyDataManager.Instance.GameUser.m_nCrystal = res.count;
		});
		HttpGameServer.RequestReloadGold(delegate(HttpGameServer.ProtocolReloadGold.Res res)
		{
			if (res == null)
			{
				return;
			}
			DummyDataManager.Instance.GameUser.m_nGold = res.count;
		});
		HttpGameServer.RequestReloadHeavenStone(delegate(HttpGameServer.ProtocolReloadHeavenStone.Res res)
		{
			if (res == null)
			{
				return;
			}
			DummyDataManager.Instance.GameUser.WpnHeavenStone = res.whCount;
			DummyDataManager.Instance.GameUser.ArmHeavenStone = res.dhCount;
			DummyDataManager.Instance.GameUser.AccHeavenStone = res.ahCount;
		});
	}

	/// <summary>
	/// Root of the tree: one entry per CRM type, kept in ascending type order.
	/// </summary>
	public class EventData
	{
		public List<EventManager.EventTypeData> eventTypeDataList;

		public EventData()
		{
			this.eventTypeDataList = new List<EventManager.EventTypeData>();
		}

		/// <summary>
		/// The copy holds a new list with the same element references, so type entries are shared
		/// with the source.
		/// </summary>
		public EventData(EventManager.EventData inEventData)
		{
			this.eventTypeDataList = new List<EventManager.EventTypeData>(inEventData.eventTypeDataList);
		}

		/// <summary>
		/// Routes one row to the entry with the same type, creating it with this row's view if
		/// absent, then passes the row down. Both branches have the same effect. Re-sorting after
		/// each new type keeps ascending order; e.g. adding type 5 to [4, 7] gives [4, 5, 7].
		/// </summary>
		public void SetData(CrmInfo inData)
		{
			if (this.eventTypeDataList.Count < 1)
			{
				EventManager.EventTypeData eventTypeData = new EventManager.EventTypeData(inData.type, inData.view);
				eventTypeData.SetData(inData);
				this.eventTypeDataList.Add(eventTypeData);
			}
			else
			{
				bool flag = false;
				for (int i = 0; i < this.eventTypeDataList.Count; i++)
				{
					if (this.eventTypeDataList[i].type == inData.type)
					{
						flag = true;
						this.eventTypeDataList[i].SetData(inData);
					}
				}
				if (!flag)
				{
					EventManager.EventTypeData eventTypeData2 = new EventManager.EventTypeData(inData.type, inData.view);
					this.eventTypeDataList.Add(eventTypeData2);
					this.eventTypeDataList[this.eventTypeDataList.IndexOf(eventTypeData2)].SetData(inData);
					// Returns 1, -1 or 0, giving ascending order by type.
					this.eventTypeDataList.Sort(delegate(EventManager.EventTypeData infoA, EventManager.EventTypeData infoB)
					{
						int num = 1;
						if (infoA.type > infoB.type)
						{
							num *= 1;
						}
						else if (infoA.type < infoB.type)
						{
							num *= -1;
						}
						else
						{
							num = 0;
						}
						return num;
					});
				}
			}
		}

		/// <summary>
		/// Linear search returning the first match or null.
		/// </summary>
		public EventManager.EventTypeData FindByType(int inType)
		{
			for (int i = 0; i < this.eventTypeDataList.Count; i++)
			{
				if (this.eventTypeDataList[i].type == inType)
				{
					return this.eventTypeDataList[i];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Seasons of one type, ascending by seasonCode; view comes from the first row seen for the
	/// type.
	/// </summary>
	public class EventTypeData
	{
		public int type;

		public int view;

		public List<EventManager.EventSeasonData> eventSeasonDataList;

		public EventTypeData(int inType, int inView)
		{
			this.type = inType;
			this.view = inView;
			this.eventSeasonDataList = new List<EventManager.EventSeasonData>();
		}

		public EventTypeData(EventManager.EventTypeData inTypeData)
		{
			this.type = inTypeData.type;
			this.view = inTypeData.view;
			this.eventSeasonDataList = new List<EventManager.EventSeasonData>(inTypeData.eventSeasonDataList);
		}

		/// <summary>
		/// A season's repeat period and dates come from the row that creates it; later rows for
		/// that season only add groups and items.
		/// </summary>
		public void SetData(CrmInfo inData)
		{
			if (this.eventSeasonDataList.Count < 1)
			{
				EventManager.EventSeasonData eventSeasonData = new EventManager.EventSeasonData(inData.season, inData.repeat, inData.startDate, inData.endDate);
				this.eventSeasonDataList.Add(eventSeasonData);
				this.eventSeasonDataList[this.eventSeasonDataList.IndexOf(eventSeasonData)].SetData(inData);
			}
			else
			{
				bool flag = false;
				for (int i = 0; i < this.eventSeasonDataList.Count; i++)
				{
					if (this.eventSeasonDataList[i].seasonCode == inData.season)
					{
						flag = true;
						this.eventSeasonDataList[i].SetData(inData);
					}
				}
				if (!flag)
				{
					EventManager.EventSeasonData eventSeasonData2 = new EventManager.EventSeasonData(inData.season, inData.repeat, inData.startDate, inData.endDate);
					this.eventSeasonDataList.Add(eventSeasonData2);
					this.eventSeasonDataList[this.eventSeasonDataList.IndexOf(eventSeasonData2)].SetData(inData);
					this.eventSeasonDataList.Sort(delegate(EventManager.EventSeasonData infoA, EventManager.EventSeasonData infoB)
					{
						int num = 1;
						if (infoA.seasonCode > infoB.seasonCode)
						{
							num *= 1;
						}
						else if (infoA.seasonCode < infoB.seasonCode)
						{
							num *= -1;
						}
						else
						{
							num = 0;
						}
						return num;
					});
				}
			}
		}

		public EventManager.EventSeasonData FindBySeasonCode(int inSeasonCode)
		{
			for (int i = 0; i < this.eventSeasonDataList.Count; i++)
			{
				if (this.eventSeasonDataList[i].seasonCode == inSeasonCode)
				{
					return this.eventSeasonDataList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Highest seasonCode, or -1 when there are none; e.g. seasons 2, 5, 3 give 5.
		/// </summary>
		public int GetLatestSeasonCode()
		{
			int num = -1;
			for (int i = 0; i < this.eventSeasonDataList.Count; i++)
			{
				if (num < this.eventSeasonDataList[i].seasonCode)
				{
					num = this.eventSeasonDataList[i].seasonCode;
				}
			}
			return num;
		}
	}

	/// <summary>
	/// One season: groups ascending by groupCode, a repeatPeriod that CheckWindowCondition compares
	/// with an hour difference, and start and end timestamps bounding when its window may open.
	/// </summary>
	public class EventSeasonData
	{
		public int seasonCode;

		public int repeatPeriod;

		public long startDate;

		public long endDate;

		public List<EventManager.EventGroupData> eventGroupDataList;

		public EventSeasonData(int inSeasonCode, int inRepeatPeriod, long inStartDate, long inEndDate)
		{
			this.repeatPeriod = inRepeatPeriod;
			this.seasonCode = inSeasonCode;
			this.startDate = inStartDate;
			this.endDate = inEndDate;
			this.eventGroupDataList = new List<EventManager.EventGroupData>();
		}

		public EventSeasonData(EventManager.EventSeasonData inSeasonData)
		{
			this.repeatPeriod = inSeasonData.repeatPeriod;
			this.seasonCode = inSeasonData.seasonCode;
			this.startDate = inSeasonData.startDate;
			this.endDate = inSeasonData.endDate;
			this.eventGroupDataList = new List<EventManager.EventGroupData>(inSeasonData.eventGroupDataList);
		}

		/// <summary>
		/// Same route-or-create pattern as the levels above; a group's nextGroupCode and URL come
		/// from its first row.
		/// </summary>
		public void SetData(CrmInfo inData)
		{
			if (this.eventGroupDataList.Count < 1)
			{
				EventManager.EventGroupData eventGroupData = new EventManager.EventGroupData(inData.groupCode, inData.nextGroupCode, inData.url);
				this.eventGroupDataList.Add(eventGroupData);
				this.eventGroupDataList[this.eventGroupDataList.IndexOf(eventGroupData)].SetData(inData);
			}
			else
			{
				bool flag = false;
				for (int i = 0; i < this.eventGroupDataList.Count; i++)
				{
					if (this.eventGroupDataList[i].groupCode == inData.groupCode)
					{
						flag = true;
						this.eventGroupDataList[i].SetData(inData);
					}
				}
				if (!flag)
				{
					EventManager.EventGroupData eventGroupData2 = new EventManager.EventGroupData(inData.groupCode, inData.nextGroupCode, inData.url);
					this.eventGroupDataList.Add(eventGroupData2);
					this.eventGroupDataList[this.eventGroupDataList.IndexOf(eventGroupData2)].SetData(inData);
					this.eventGroupDataList.Sort(delegate(EventManager.EventGroupData infoA, EventManager.EventGroupData infoB)
					{
						int num = 1;
						if (infoA.groupCode > infoB.groupCode)
						{
							num *= 1;
						}
						else if (infoA.groupCode < infoB.groupCode)
						{
							num *= -1;
						}
						else
						{
							num = 0;
						}
						return num;
					});
				}
			}
		}

		public EventManager.EventGroupData FindByGroupCode(int inGroupCode)
		{
			for (int i = 0; i < this.eventGroupDataList.Count; i++)
			{
				if (this.eventGroupDataList[i].groupCode == inGroupCode)
				{
					return this.eventGroupDataList[i];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// One group: nextGroupCode is what gets saved as the group after a purchase here; items are
	/// kept ascending by index.
	/// </summary>
	public class EventGroupData
	{
		public int groupCode;

		public int nextGroupCode;

		public string URL;

		public List<EventManager.EventItemData> eventItemDataList;

		public EventGroupData(int inGroupCode, int inNextGroupCode, string inURL)
		{
			this.groupCode = inGroupCode;
			this.nextGroupCode = inNextGroupCode;
			this.URL = inURL;
			this.eventItemDataList = new List<EventManager.EventItemData>();
		}

		public EventGroupData(EventManager.EventGroupData inGroupData)
		{
			this.groupCode = inGroupData.groupCode;
			this.nextGroupCode = inGroupData.nextGroupCode;
			this.URL = inGroupData.URL;
			this.eventItemDataList = new List<EventManager.EventItemData>(inGroupData.eventItemDataList);
		}

		/// <summary>
		/// Items are unique by itemCode: a row whose code already exists is ignored, so the first
		/// row wins. New items are kept ascending by index.
		/// </summary>
		public void SetData(CrmInfo inData)
		{
			if (this.eventItemDataList.Count < 1)
			{
				EventManager.EventItemData eventItemData = new EventManager.EventItemData(inData.itemCode, inData.marketItemID, inData.index, inData.packageItem1, inData.packageItemCnt1, inData.packageItem2, inData.packageItemCnt2, inData.packageItem3, inData.packageItemCnt3, inData.packageItem4, inData.packageItemCnt4, inData.packageItem5, inData.packageItemCnt5);
				this.eventItemDataList.Add(eventItemData);
			}
			else
			{
				bool flag = false;
				for (int i = 0; i < this.eventItemDataList.Count; i++)
				{
					if (this.eventItemDataList[i].itemCode == inData.itemCode)
					{
						flag = true;
					}
				}
				if (!flag)
				{
					EventManager.EventItemData eventItemData2 = new EventManager.EventItemData(inData.itemCode, inData.marketItemID, inData.index, inData.packageItem1, inData.packageItemCnt1, inData.packageItem2, inData.packageItemCnt2, inData.packageItem3, inData.packageItemCnt3, inData.packageItem4, inData.packageItemCnt4, inData.packageItem5, inData.packageItemCnt5);
					this.eventItemDataList.Add(eventItemData2);
					this.eventItemDataList.Sort(delegate(EventManager.EventItemData infoA, EventManager.EventItemData infoB)
					{
						int num = 1;
						if (infoA.index > infoB.index)
						{
							num *= 1;
						}
						else if (infoA.index < infoB.index)
						{
							num *= -1;
						}
						else
						{
							num = 0;
						}
						return num;
					});
				}
			}
		}

		public EventManager.EventItemData FindByItemCode(int inItemCode)
		{
			for (int i = 0; i < this.eventItemDataList.Count; i++)
			{
				if (this.eventItemDataList[i].itemCode == inItemCode)
				{
					return this.eventItemDataList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first item whose index matches, or null.
		/// </summary>
		public EventManager.EventItemData FindByIndex(int inIndex)
		{
			for (int i = 0; i < this.eventItemDataList.Count; i++)
			{
				if (this.eventItemDataList[i].index == inIndex)
				{
					return this.eventItemDataList[i];
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Purchase fields of a CRM row with up to five package slots; a slot with item code 0 or less
	/// is left out of the purchase message.
	/// </summary>
	public class EventItemData
	{
		public int itemCode;

		public string marketItemID;

		public int index;

		public int packageItem1;

		public int packageItemCnt1;

		public int packageItem2;

		public int packageItemCnt2;

		public int packageItem3;

		public int packageItemCnt3;

		public int packageItem4;

		public int packageItemCnt4;

		public int packageItem5;

		public int packageItemCnt5;

		public EventItemData(int inItemCode, string inMarketItemID, int inIndex, int inPackageItem1, int inPackageItemCnt1, int inPackageItem2, int inPackageItemCnt2, int inPackageItem3, int inPackageItemCnt3, int inPackageItem4, int inPackageItemCnt4, int inPackageItem5, int inPackageItemCnt5)
		{
			this.itemCode = inItemCode;
			this.marketItemID = inMarketItemID;
			this.index = inIndex;
			this.packageItem1 = inPackageItem1;
			this.packageItemCnt1 = inPackageItemCnt1;
			this.packageItem2 = inPackageItem2;
			this.packageItemCnt2 = inPackageItemCnt2;
			this.packageItem3 = inPackageItem3;
			this.packageItemCnt3 = inPackageItemCnt3;
			this.packageItem4 = inPackageItem4;
			this.packageItemCnt4 = inPackageItemCnt4;
			this.packageItem5 = inPackageItem5;
			this.packageItemCnt5 = inPackageItemCnt5;
		}

		public EventItemData(EventManager.EventItemData inItemData)
		{
			this.itemCode = inItemData.itemCode;
			this.marketItemID = inItemData.marketItemID;
			this.index = inItemData.index;
			this.packageItem1 = inItemData.packageItem1;
			this.packageItemCnt1 = inItemData.packageItemCnt1;
			this.packageItem2 = inItemData.packageItem2;
			this.packageItemCnt2 = inItemData.packageItemCnt2;
			this.packageItem3 = inItemData.packageItem3;
			this.packageItemCnt3 = inItemData.packageItemCnt3;
			this.packageItem4 = inItemData.packageItem4;
			this.packageItemCnt4 = inItemData.packageItemCnt4;
			this.packageItem5 = inItemData.packageItem5;
			this.packageItemCnt5 = inItemData.packageItemCnt5;
		}
	}

	/// <summary>
	/// Parsed saved progress; -1 in a field means nothing was saved.
	/// </summary>
	public class BuyEventPrefsData
	{
		public int seasonValue;

		public int groupValue;

		public long endTimeValue;

		public BuyEventPrefsData()
		{
			this.seasonValue = -1;
			this.groupValue = -1;
			this.endTimeValue = -1L;
		}

		/// <summary>
		/// Expects season, group and time in that order; int.Parse and long.Parse throw
		/// FormatException on non-numeric text.
		/// </summary>
		public void SetData(string[] inString)
		{
			this.seasonValue = int.Parse(inString[0]);
			this.groupValue = int.Parse(inString[1]);
			this.endTimeValue = long.Parse(inString[2]);
		}
	}

	/// <summary>
	/// Values match CrmInfo.type and EventTypeData.type; e_MonthFirst takes 5 implicitly, the value
	/// the code checks for month-first.
	/// </summary>
	public enum EventCRM_Type
	{
		e_Basic = 1,
		e_Random = 4,
		e_MonthFirst,
		e_PeriodBM = 7
	}
}
