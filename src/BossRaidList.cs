using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boss raid list (e_BOSSRAIDLIST): a row under Panel/Content for each raid found and not yet
/// cleared (a copy of RowTemplate showing the boss's name and the raid's level). A row's Btn_start
/// picks its raid (BossRaidManager.SelectBossRaidInfo) and opens the raid's ready popup.
/// </summary>
public class BossRaidList : MonoBehaviour
{
	public GameObject RowTemplate;
	public UIGrid Content;

	private HttpGameServer.BossRaidInfo[] raids;
	private List<GameObject> rows = new List<GameObject>();

	void Start()
	{
		HttpGameServer.RequestBossRaidList((res) =>
		{
			if (res == null || res.bossRaidList == null)
				return;

			raids = res.bossRaidList;
			foreach (HttpGameServer.BossRaidInfo raid in raids)
			{
				GameObject row = Instantiate(RowTemplate) as GameObject;
				row.transform.parent = Content.transform;
				row.transform.localScale = Vector3.one;
				row.SetActive(true);

				RaidBossData boss = DataManager.Instance.GetRaidBossInfo(raid.bossCode);
				Util.UtilUI.FindComponent<UILabel>(row, "Label_Name").text = (boss != null) ? boss.Name : string.Empty;
				Util.UtilUI.FindComponent<UILabel>(row, "Label_Level").text = raid.level.ToString();
				rows.Add(row);
			}
			Content.Reposition();
		});
	}

	void OnClickStart(MessageArg arg)
	{
		int index = rows.IndexOf(arg.gameObject.transform.parent.gameObject);
		GameClient.BossRaidManager.SelectBossRaidInfo = raids[index];
		GameClient.Instance.PushStage(UIStats.e_BOSSRAIDMODE);
	}
}
