using UnityEngine;
using System.Collections;
using BestHTTP;

/// <summary>
/// Members of the pause/result controller that the other parts call: the result coroutines whose
/// bodies are the routine classes of InGamePause.9/10, the result box child names, the reward
/// icon, and the answers of the equip and boss reward requests.
/// </summary>
public partial class InGamePause : MonoBehaviour
{
	// Names of the result button groups beside the story result: the active group first, then the
	// plain one.
	const string ActiveButton = "ActiveButton";
	const string strButtonObj = "ButtonObj";

	/// <summary>
	/// The arcade result: fades the mode banner out and fills the arcade result window
	/// (ArcadeResultRoutine).
	/// </summary>
	IEnumerator ArcadeResult()
	{
		return new ArcadeResultRoutine() { Owner = this };
	}

	/// <summary>
	/// The boss raid result: hides the in-game UI and shows BossRaidResultPopup
	/// (BossRaidResultIterator).
	/// </summary>
	IEnumerator SuccessBossRaidResult()
	{
		return new BossRaidResultIterator() { Owner = this };
	}

	/// <summary>
	/// The game's end once the result popup is up: the clear or fail goes to the server and the
	/// result window opens (GameEndIterator).
	/// </summary>
	IEnumerator GameEnd()
	{
		return new GameEndIterator() { owner = this };
	}

	/// <summary>
	/// The result can be shown only when the story result window (under which every result popup
	/// is built) is there.
	/// </summary>
	bool TotalResultSetData()
	{
		return InGameStoryResult != null;
	}

	/// <summary>
	/// The boss raid result needs the boss raid in progress.
	/// </summary>
	bool ResultFunc()
	{
		return GameClient.BossRaidManager != null;
	}

	/// <summary>
	/// The daily adventure result after the server took the cleared floor: keeps the clear state
	/// and opens the daily adventure result popup, as OnClearWeeklyDungeonResponse does. bReward
	/// tells whether the answer carried a reward item; only then is RewardItemInfo_Daily shown as
	/// this run's reward, otherwise it is cleared.
	/// </summary>
	void SetResultData(bool bReward, bool bClear)
	{
		bDailyAdventureClear = bClear;
		if (!bReward)
			RewardItemInfo_Daily = null;
		OnResultPopupDailyAdventure();
	}

	/// <summary>
	/// Shows the reward icon: the icon (and, with bUpFrame, its upper frame) shows only when an
	/// icon name is given.
	/// </summary>
	void getItemRender_sprite(UISprite icon, UISprite upFrame, string itemName, string iconName, bool bUpFrame)
	{
		bool show = !string.IsNullOrEmpty(iconName);
		if (icon != null)
		{
			if (show)
				icon.spriteName = iconName;
			icon.gameObject.SetActive(show);
		}
		if (upFrame != null)
			upFrame.gameObject.SetActive(show && bUpFrame);
	}

	/// <summary>
	/// The answer to equipping the received reward item: a refusal shows the server's message.
	/// </summary>
	void OnResIssueEquipItem(HttpGameServer.ProtocolEquipItem.Res res)
	{
		if (null == res)
			return;

		if (res.resultCode != 1)
			MessageBox.Show(string.Empty, res.resultMessage, true, () => { }, MessageBox.PopupDepth.RefPrefab);
	}

	/// <summary>
	/// The test server's answer with the boss reward info; it is written to the log.
	/// </summary>
	void OnMyBossRequestFinished(HTTPRequest request, HTTPResponse response)
	{
		if (response == null || !response.IsSuccess)
		{
			Debug.Log("[MyBoss] request failed");
			return;
		}
		Debug.Log("[MyBoss] " + response.DataAsText);
	}
}
