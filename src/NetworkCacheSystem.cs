using System;
using System.Collections.Generic;

// 네트워크 캐싱 시스템
public class NetworkCacheSystem
{	
	// 캐쉬 유효 기간(초)
	public const float AvailablePeriod = 600f;

	public class Cache
	{
		public float time;
		
		public Cache() 
		{ 
			// Time.time is game time since startup and stops advancing while timeScale is 0, so
			// paused time does not age an entry.
			time = UnityEngine.Time.time; 
		}
		
		public virtual bool IsDataType(Type type)
		{
			return false;
		}
	}
	
	public class GenericCache<T> : Cache where T : class
	{
		public T data = null;
		
		public GenericCache(T data)
		{
			this.data = data;
		}

		public override bool IsDataType(Type type)
		{
			if (typeof(T) == type)
				return true;

			return false;
		}
	}
	
	// 글로벌 캐싱 PVP 랭킹 데이터
	public class RankingGlobalCache : Cache
	{
		public RankRange range;
		public List<FenretoRankingGlobalScores.Score> data;

		public RankingGlobalCache(RankRange range, List<FenretoRankingGlobalScores.Score> data) 
		{ 
			// A new RankRange is built from the argument instead of keeping the caller's
			// reference.
			this.range = new RankRange(range);
			this.data = data; 
		}
	}

	// 친구 캐싱 PVP 랭킹 데이터
	public class RankingFriendCache : Cache
	{
		public List<FenretoRankingFriendScores.Score> data;

		public RankingFriendCache(List<FenretoRankingFriendScores.Score> data) { this.data = data; }
	}

	List<Cache> cacheList = new List<Cache>();	// 캐쉬 리스트

	// PVP 캐시 리스트
	Dictionary<string, List<RankingGlobalCache>> pvpRankingGlobalCacheList = new Dictionary<string, List<RankingGlobalCache>>();

	// PVP 친구랭킹 캐시 리스트
	Dictionary<string, RankingFriendCache> pvpRankingFriendCacheList = new Dictionary<string, RankingFriendCache>();

	// 레이드 랭킹 캐시 리스트
	List<RankingGlobalCache> raidRankingGlobalCacheList = new List<RankingGlobalCache>();

	// NetworkCacheSystem 생성자
	public NetworkCacheSystem() 
	{
		// Only these four leagues accept PVP global entries. Adds for any other league are
		// silently dropped.
		pvpRankingGlobalCacheList.Add(FenretoRanking.RankModeLOR, new List<RankingGlobalCache>());
		pvpRankingGlobalCacheList.Add(FenretoRanking.RankModeLOA, new List<RankingGlobalCache>());
		pvpRankingGlobalCacheList.Add(FenretoRanking.RankModeLAA, new List<RankingGlobalCache>());		
		pvpRankingGlobalCacheList.Add(FenretoRanking.RankModeLOS, new List<RankingGlobalCache>());

		// The friend cache has only this league. A null value means nothing is cached yet.
		pvpRankingFriendCacheList.Add(FenretoRanking.RankModeLOS, null);
	}

	// 캐쉬 데이터 얻기
	public GenericCache<DataType> GetCache<DataType>() where DataType : class
	{
		// FindIndex returns the first match. AddCache never replaces, so an older entry of the
		// same type shadows newer ones until it expires.
		int index = cacheList.FindIndex((data) => data.IsDataType(typeof(DataType)));

		// 해당 캐쉬가 없으면 null을 리턴
		if (index == -1)
			return null;

		Cache cache = cacheList[index];

		// 캐쉬가 유효한지 확인
		float dt = UnityEngine.Time.time - cache.time;

		// Expiry is checked only on lookup, and the limit itself is still valid: an entry aged
		// exactly 600 seconds is returned. Stale entries stay in the list until a lookup reaches
		// them.
		if (dt > NetworkCacheSystem.AvailablePeriod)
		{
			cacheList.RemoveAt(index);
			return null;
		}
		
		// The cast holds because IsDataType is true only for a GenericCache whose T is exactly
		// DataType. A subclass or base type of DataType never matches.
		return (GenericCache<DataType>)cache;
	}
	
	// 캐쉬 데이터 추가하기
	public void AddCache(Cache cache)
	{
		cacheList.Add(cache);
	}

	// PVP 캐싱 데이터를 리스트로 찾아 리턴
	public RankingGlobalCache GetPVPRankingGlobalCache(string league, RankRange range)
	{	
		List<RankingGlobalCache> cacheList;

		if (!pvpRankingGlobalCacheList.TryGetValue(league, out cacheList))
			return null;

		// 캐쉬가 없으면 null을 리턴
		if (cacheList.Count == 0)
			return null;

		RankingGlobalCache cache = cacheList.Find((data) => { return data.range.start == range.start && data.range.end == range.end; });

		// 캐쉬가 인덱스에 없으면 null을 리턴
		if (cache == null)
			return null;

		float dt = UnityEngine.Time.time - cache.time;

        if (dt > NetworkCacheSystem.AvailablePeriod)
		{
			cacheList.Remove(cache);
			return null;
		}

		return cache;
	}

	// PVP 캐싱 데이터 추가
	public void AddPVPRankingGlobalCache(string league, RankRange range, List<FenretoRankingGlobalScores.Score> data)
	{
		List<RankingGlobalCache> cacheList;

		if (!pvpRankingGlobalCacheList.TryGetValue(league, out cacheList))
			return;

		cacheList.Add(new RankingGlobalCache(range, data));
	}

	// 글로벌 캐쉬 데이터 클리어
	void ClearPVPRankingGlobalCache(string league)
	{
		List<RankingGlobalCache> cacheList;

		if (!pvpRankingGlobalCacheList.TryGetValue(league, out cacheList))
			return;

		// 캐쉬가 없으면 리턴
		if (cacheList.Count == 0)
			return;

		cacheList.Clear();
	}

	public void ClearPVPRankingGlobalCache()
	{
		// Clears only the current user's normal league.
		ClearPVPRankingGlobalCache(DummyDataManager.Instance.GameUser.BattleNormalLeagueGrade);
	}

	// 캐싱된 PVP 친구 랭킹 데이터 가져오기
	public RankingFriendCache GetPVPRankingFriendCache(string league)
	{
		if (!pvpRankingFriendCacheList.ContainsKey(league))
			return null;

		RankingFriendCache cache = pvpRankingFriendCacheList[league];

		// 캐쉬가 없으면
		if (cache == null)
			return null;

		float dt = UnityEngine.Time.time - cache.time;

		if (dt > NetworkCacheSystem.AvailablePeriod)
		{
			// Reset to null rather than removed, so the key stays and a later
			// AddPVPRankingFriendCache is still accepted.
			pvpRankingFriendCacheList[league] = null;
			return null;
		}

		return cache;
	}

	// PVP 친구 캐싱 데이터 추가
	public void AddPVPRankingFriendCache(string league, List<FenretoRankingFriendScores.Score> data)
	{
		if (!pvpRankingFriendCacheList.ContainsKey(league))
			return;

		pvpRankingFriendCacheList[league] = new RankingFriendCache(data);
	}

	// 캐싱된 레이드 글로벌 랭킹 데이터 가져오기
	public NetworkCacheSystem.RankingGlobalCache GetRaidRankingGlobalCache(RankRange range)
	{		
		RankingGlobalCache cache = raidRankingGlobalCacheList.Find((data) => { return data.range.start == range.start && data.range.end == range.end; });

		// 캐쉬가 인덱스에 없으면 null을 리턴
		if (cache == null)
			return null;

		float dt = UnityEngine.Time.time - cache.time;

		if (dt > NetworkCacheSystem.AvailablePeriod)
		{
			raidRankingGlobalCacheList.Remove(cache);
			return null;
		}

		return cache;
	}

	// 레이드 캐싱 데이터 추가
	public void AddRaidRankingCache(RankRange range, List<FenretoRankingGlobalScores.Score> data)
	{
		raidRankingGlobalCacheList.Add(new RankingGlobalCache(range, data));
	}

	// 글로벌 캐쉬 데이터 클리어
	public void ClearRaidRankingGlobalCache()
	{
		// 캐쉬가 없으면 리턴
		if (raidRankingGlobalCacheList.Count == 0)
			return;

		raidRankingGlobalCacheList.Clear();
	}
}
