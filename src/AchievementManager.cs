using System;
using System.Collections.Generic;
using AchievementEnums;

/// <summary>
/// The player's achievements (general, period and raven missions, tutorial and adventure
/// chains). Chains are defined by the achievement table (AchievementSeed, built from
/// DataManager's AchievementData rows); the server's records (AchievementProceed) say how far the
/// player is. Chains that became complete queue a notice, shown through MissionNotice unless
/// notices are held back. Also keeps the story stars earned per chapter and stage.
/// </summary>
public class AchievementManager
{
	/// <summary>
	/// A completed step waiting for its notice.
	/// </summary>
	private class Notice
	{
		public eAchievementType type;
		public int code;
		public byte step;
	}

	private static AchievementManager instance;

	public static AchievementManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AchievementManager();
			}
			return instance;
		}
	}

	private Dictionary<int, AchievementSeed> seeds = null;
	private Dictionary<int, AchievementProceed> proceeds = new Dictionary<int, AchievementProceed>();
	private List<Notice> notices = new List<Notice>();
	private bool noticeHoldback = false;
	private Dictionary<int, SortedList<int, int>> starRatings = new Dictionary<int, SortedList<int, int>>();

	//********** Period **********
	/// <summary>
	/// Day of the week by server time, 1 (Monday) to 7 (Sunday).
	/// </summary>
	public int WeekDay
	{
		get
		{
			DayOfWeek day = Util.UtilTime.serverTime.Now.DayOfWeek;
			return (day == DayOfWeek.Sunday) ? 7 : (int)day;
		}
	}

	/// <summary>
	/// Week of the month by server time, 1 to 5.
	/// </summary>
	public int WeekIdx
	{
		get { return (Util.UtilTime.serverTime.Now.Day - 1) / 7 + 1; }
	}

	//********** Table **********
	private Dictionary<int, AchievementSeed> Seeds
	{
		get
		{
			if (seeds == null || seeds.Count == 0)
			{
				seeds = BuildSeeds();
			}
			return seeds;
		}
	}

	/// <summary>
	/// Groups the table rows by chain code, steps in order; the first step gives the chain's kind,
	/// screen and period.
	/// </summary>
	private static Dictionary<int, AchievementSeed> BuildSeeds()
	{
		Dictionary<int, AchievementSeed> result = new Dictionary<int, AchievementSeed>();
		List<AchievementData> rows = DataManager.Instance.GetAchievementDataList();
		if (rows == null)
		{
			return result;
		}

		foreach (AchievementData row in rows)
		{
			AchievementSeed seed;
			if (!result.TryGetValue(row.Code, out seed))
			{
				seed = new AchievementSeed(row.Code);
				result.Add(row.Code, seed);
			}
			seed.Datas.Add(row);
		}

		foreach (AchievementSeed seed in result.Values)
		{
			seed.Datas.Sort(delegate(AchievementData a, AchievementData b) { return a.Step.CompareTo(b.Step); });
			seed.Type = seed.Datas[0].AchievementType;
			seed.ViewType = seed.Datas[0].ViewType;
			seed.TimeLimit = seed.Datas[0].TimeLimit;
		}

		return result;
	}

	/// <summary>
	/// The chain a code belongs to: the chain's own code or the code of one of its steps.
	/// </summary>
	private AchievementSeed FindSeed(int code)
	{
		AchievementSeed seed;
		if (Seeds.TryGetValue(code, out seed))
		{
			return seed;
		}

		foreach (AchievementSeed candidate in Seeds.Values)
		{
			if (code > candidate.Code && code < candidate.Code + candidate.LastStep)
			{
				return candidate;
			}
		}
		return null;
	}

	//********** Look-ups **********
	public AchievementPresent GetAchievementPresent(int code)
	{
		AchievementSeed seed = FindSeed(code);
		if (seed == null)
		{
			return null;
		}

		AchievementProceed proceed;
		proceeds.TryGetValue(seed.Code, out proceed);
		return new AchievementPresent(seed, proceed);
	}

	/// <summary>
	/// The chains shown on a screen. sortByState puts the chains to claim first, then those in
	/// progress, then the received ones; includeFinished keeps chains whose last step is received.
	/// </summary>
	public List<AchievementPresent> GetAchievementPresent(eViewType viewType, bool sortByState, bool includeFinished)
	{
		List<AchievementPresent> result = new List<AchievementPresent>();
		foreach (AchievementSeed seed in Seeds.Values)
		{
			if (seed.ViewType != viewType)
			{
				continue;
			}

			AchievementProceed proceed;
			proceeds.TryGetValue(seed.Code, out proceed);
			AchievementPresent present = new AchievementPresent(seed, proceed);
			if (!includeFinished && present.isFinalReceipted)
			{
				continue;
			}
			result.Add(present);
		}

		result.Sort(delegate(AchievementPresent a, AchievementPresent b)
		{
			if (sortByState && a.State != b.State)
			{
				return StateOrder(a.State).CompareTo(StateOrder(b.State));
			}
			return a.Code.CompareTo(b.Code);
		});
		return result;
	}

	private static int StateOrder(eProceedState state)
	{
		switch (state)
		{
			case eProceedState.Complete: return 0;
			case eProceedState.Progress: return 1;
		}
		return 2;
	}

	/// <summary>
	/// The server's record of the chain the code belongs to, or null when it sent none.
	/// </summary>
	public AchievementProceed GetAchievementProceed(int code)
	{
		AchievementSeed seed = FindSeed(code);
		int chainCode = (seed != null) ? seed.Code : code;

		AchievementProceed proceed;
		proceeds.TryGetValue(chainCode, out proceed);
		return proceed;
	}

	/// <summary>
	/// The screens that have a chain ready to claim.
	/// </summary>
	public List<eViewType> GetCompleteViewTypes()
	{
		List<eViewType> result = new List<eViewType>();
		foreach (AchievementProceed proceed in proceeds.Values)
		{
			if (proceed.State != eProceedState.Complete)
			{
				continue;
			}

			AchievementSeed seed = FindSeed(proceed.Code);
			if (seed != null && !result.Contains(seed.ViewType))
			{
				result.Add(seed.ViewType);
			}
		}
		return result;
	}

	public SortedList<int, CatalogueInfo> GetCatalogueInfo(eCharacterCode characterCode)
	{
		return DataManager.Instance.GetCatalogueInfo(characterCode);
	}

	//********** Server **********
	public void RequestAchievementProceed(Action callback)
	{
		RequestAchievementProceedList(callback);
	}

	/// <summary>
	/// Fetches the records of every chain.
	/// </summary>
	public void RequestAchievementProceedList(Action callback)
	{
		RequestProceedList(0, callback);
	}

	/// <summary>
	/// Fetches the records of the chains of one screen.
	/// </summary>
	public void RequestAchievementProceedList(eViewType viewType, Action callback)
	{
		RequestProceedList((int)viewType, callback);
	}

	private void RequestProceedList(int viewType, Action callback)
	{
		HttpGameServer.RequestAchievementProceedList(viewType, delegate(HttpGameServer.ProtocolAchievementProceedList.Res res)
		{
			if (res != null && res.list != null)
			{
				UpdateProceedList(res.list);
			}
			if (res != null)
				GlobalVar.isCompleteInitializeAchievementList = true;

			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// Fetches the chains completed since the last look (the menu reload carries them).
	/// </summary>
	public void RequestAchievementCompleteList(Action callback)
	{
		HttpGameServer.RequestReloadMenu(delegate(HttpGameServer.ProtocolReloadMenu.Res res)
		{
			if (res != null && res.userAchieveCompleteResponse != null && res.userAchieveCompleteResponse.list != null)
			{
				UpdateProceedList(res.userAchieveCompleteResponse.list);
			}

			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// Claims the reward of the step the code names; a paid reward reloads the currencies into the
	/// user and the top bar. Then refreshes that chain's screen before answering.
	/// </summary>
	public void RequestAchievementReward(int code, Action<ResponseReward> callback)
	{
		HttpGameServer.RequestAchievementReward(code, delegate(ResponseReward res)
		{
			if (res != null)
			{
				HttpGameServer.RequestReloadTotal(delegate(HttpGameServer.ProtocolReloadTotal.Res total)
				{
					if (total == null)
					{
						return;
					}
					DummyDataManager.Instance.GameUser.ReloadData(total);
					UITopBar.Instance.SetTopPanel();
				});
			}

			AchievementSeed seed = FindSeed(code);
			int viewType = (seed != null) ? (int)seed.ViewType : 0;

			RequestProceedList(viewType, delegate
			{
				if (callback != null)
				{
					callback(res);
				}
			});
		});
	}

	/// <summary>
	/// Takes in the server's records. A chain that turns complete queues a notice.
	/// </summary>
	public void UpdateProceedList(List<AchievementProceed> list)
	{
		foreach (AchievementProceed proceed in list)
		{
			AchievementProceed old;
			bool wasComplete = proceeds.TryGetValue(proceed.Code, out old)
				&& old.State == eProceedState.Complete && old.Step == proceed.Step;

			proceeds[proceed.Code] = proceed;

			if (proceed.State == eProceedState.Complete && !wasComplete)
			{
				AchievementSeed seed = FindSeed(proceed.Code);
				Notice notice = new Notice();
				notice.type = (seed != null) ? seed.Type : eAchievementType.General;
				notice.code = proceed.Code;
				notice.step = proceed.Step;
				notices.Add(notice);
			}
		}
	}

	//********** Notices **********
	/// <summary>
	/// While held back (tutorials, loading), no notice is shown.
	/// </summary>
	public void SetNoticeHoldback(bool holdback)
	{
		noticeHoldback = holdback;
	}

	public bool NoticePopupCondition()
	{
		return !noticeHoldback;
	}

	/// <summary>
	/// Shows the oldest waiting notice; false when none waits.
	/// </summary>
	public bool CheckNoticePopup()
	{
		if (notices.Count == 0)
		{
			return false;
		}

		Notice notice = notices[0];
		MissionNotice.SetContents(GetAchievementPresent(notice.code), notice.type, notice.code, notice.step);
		return true;
	}

	public void NoticeConfirm(eAchievementType type, int code, byte step)
	{
		notices.RemoveAll(delegate(Notice n) { return n.type == type && n.code == code && n.step == step; });
	}

	public void NoticeConfirmAll(eAchievementType type)
	{
		notices.RemoveAll(delegate(Notice n) { return n.type == type; });
	}

	//********** Story stars **********
	/// <summary>
	/// Keeps the best star count of a stage.
	/// </summary>
	public void UpdateStarRatingInfo(int chapter, int stage, int starCount)
	{
		SortedList<int, int> chapterStars;
		if (!starRatings.TryGetValue(chapter, out chapterStars))
		{
			chapterStars = new SortedList<int, int>();
			starRatings.Add(chapter, chapterStars);
		}

		int best;
		if (!chapterStars.TryGetValue(stage, out best) || best < starCount)
		{
			chapterStars[stage] = starCount;
		}
	}

	/// <summary>
	/// Stars per stage of a chapter, or null before any stage of it was rated.
	/// </summary>
	public SortedList<int, int> GetStarRatingInfo(int chapter)
	{
		SortedList<int, int> chapterStars;
		starRatings.TryGetValue(chapter, out chapterStars);
		return chapterStars;
	}
}
