/*
 * Drives the ranking panel. Awake finds the child panels and the draggable list by name and builds
 * RankListData on that list. Start requests the first page of the current league's ranking, and
 * Show passes the chosen mode on to RankListData.
 */
using UnityEngine;

public class RankList : MonoBehaviour
{
	public GameObject Btn_A;

	public GameObject Btn_B;

	public GameObject Btn_C;

	public GameObject Btn_D;

	public UICustomDraggablePanel DraggablePanel;

	public RankListData m_RankListData;

	private void Awake()
	{
		// Each child path must exist under this object, or reading .gameObject on the missing
		// child throws.
		Btn_A = base.gameObject.transform.FindChild("Panel_Button").gameObject;
		Btn_B = base.gameObject.transform.FindChild("Panel_Cumulative_Ranking").gameObject;
		Btn_C = base.gameObject.transform.FindChild("Panel_Battle_Ranking").gameObject;
		Btn_D = base.gameObject.transform.FindChild("Panel_League_Battle_Ranking").gameObject;
		DraggablePanel = base.gameObject.transform.FindChild("DraggablePanel").GetComponent<UICustomDraggablePanel>();
		m_RankListData = new RankListData(DraggablePanel);
	}

	private void Start()
	{
		LoadInitializer();
	}

	/// <summary>
	/// Asks for the first page of the current league's ranking, keeps it in the cache the rows
	/// read, then shows the league's list.
	/// </summary>
	private void LoadInitializer()
	{
		string league = FenretoRanking.GetCurrentRankMode();
		// The first page covers ranks 1 to RankListData.PageSize.
		RankRange range = new RankRange(1, RankListData.PageSize);
		FenretoRankingGlobalScores.Request(FenretoRanking.GameCode_Init, league, range, 0, (scores) =>
		{
			// A null result leaves the list as it is: nothing is cached and nothing is shown.
			if (scores == null)
				return;
			GameClient.NetworkCacheSystem.AddPVPRankingGlobalCache(league, range, scores);
			Reflash(RankListMgr.PVP_RANK_MODE.LEAGUE);
		});
	}

	public void Show(RankListMgr.PVP_RANK_MODE mode)
	{
		m_RankListData.Show(mode);
	}

	public void Reflash(RankListMgr.PVP_RANK_MODE mode)
	{
		// Every mode, listed or not, falls through to Show with that mode.
		switch (mode)
		{
		case RankListMgr.PVP_RANK_MODE.LEAGUE:
			break;
		case RankListMgr.PVP_RANK_MODE.GLOBAL:
			break;
		case RankListMgr.PVP_RANK_MODE.FRIEND:
			break;
		}
		Show(mode);
	}

	private void Update()
	{
	}
}
