/*
 * Groups asset-bundle loads and unloads for game modes into Unity coroutines on the partial
 * AssetBundleManager. The two public entry points chain smaller stages, and each stage is awaited
 * with yield return StartCoroutine, so bundles load one after another in the written order.
 * Character bundles use fixed paths, while the enemy, NPC and UI sequences get their paths from
 * StringLookup.GetString2 by numeric id. Each load sequence waits for every bundle. The NPC and UI
 * unload sequences start all their unloads at once and finish without waiting on them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using StaticHolders;

public partial class AssetBundleManager : MonoBehaviour {

	/// <summary>
	/// Loads the character bundles, then the enemy bundles for the given mode, then the partial act
	/// bundles. The chapter argument is evaluated only when the enemy stage begins, after the
	/// character bundles are done. A caller that yields on this coroutine resumes only after all
	/// three stages have finished.
	/// </summary>
	public IEnumerator LoadInGameBundleProc( EGameMode inGameMode )
	{
		yield return StartCoroutine(LoadCharBundlesProc());
		yield return StartCoroutine(LoadEnemyBundlesProcByChapter(inGameMode, calculateCurrentLoadChapter()));
		yield return StartCoroutine(LoadPartialActBundlesProc());
	}
	
	/// <summary>
	/// Follows the same chain with the mode fixed to E_GM_QUEST and the chapter taken from
	/// currentQuestLoadChapter. It adds the quest UI and NPC image stages. Each stage waits for the
	/// one before it, so reordering these lines changes which bundles are present when a later
	/// stage starts.
	/// </summary>
	public IEnumerator LoadQuestBundleProc()						// 출동 메인.
	{
		yield return StartCoroutine(LoadCharBundlesProc());
		yield return StartCoroutine(LoadEnemyBundlesProcByChapter(EGameMode.E_GM_QUEST, currentQuestLoadChapter()));
		yield return StartCoroutine(LoadUIQuestBundlesProc());
		yield return StartCoroutine(LoadPartialActBundlesProc());
		yield return StartCoroutine(LoadNpcImgBundlesProc());
		
		// The result-character bundle is loaded last, after every other quest stage.
		// LoadEnemyBundleSequence also loads this same path as its final step.
		yield return StartCoroutine(LoadBundleProc( "/Resources/Quest/QuestResultChar1", null, false));		// 임시로직. 다른 Result Char 번들도 이런식으로 부르면 됨.
	}

	/// <summary>
	/// Loads thirteen character bundles one at a time. The first ten are numbered variants of one
	/// name, with the first having no suffix, and they are followed by three separate characters.
	/// </summary>
	IEnumerator LoadCharBundlesProc() 			// 캐릭터 번들
	{
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk2", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk3", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk4", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk5", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk6", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk7", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk8", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk9", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_dambara_jilk10", null, false));

		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_popcorn", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_girlShark", null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Ika_crabA", null, false));
	}

	/// <summary>
	/// Unloads the same thirteen paths that LoadCharBundlesProc loads, in the same order, waiting
	/// for each one. Adding a character bundle means adding it to both lists so the load and unload
	/// sets stay matched.
	/// </summary>
	IEnumerator UnloadCharBundlesProc() 			// 캐릭터 번들
	{
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk2", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk3", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk4", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk5", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk6", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk7", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk8", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk9", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_dambara_jilk10", false));

		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_popcorn", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_girlShark", false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Ika_crabA", false));
	}

	/// <summary>
	/// Loads twelve bundles whose paths come from StringLookup.GetString2 ids, then the quest
	/// result-character path. Each bundle is awaited before the next one starts.
	/// </summary>
	IEnumerator LoadEnemyBundleSequence()
	{
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213404), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213437), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213470), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213503), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213536), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213569), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213592), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213613), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213638), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213663), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213688), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213713), null, false));
		yield return StartCoroutine(LoadBundleProc("/Resources/Quest/QuestResultChar1", null, false));
	}

	/// <summary>
	/// Unloads the same thirteen bundles that LoadEnemyBundleSequence loads, using the same ids in
	/// the same order. It waits for each unload before starting the next.
	/// </summary>
	IEnumerator UnloadEnemyBundleSequence()
	{
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213404), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213437), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213470), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213503), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213536), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213569), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213592), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213613), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213638), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213663), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213688), false));
		yield return StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213713), false));
		yield return StartCoroutine(UnloadBundleProc("/Resources/Quest/QuestResultChar1", false));
	}

	/// <summary>
	/// Loads nine bundles by id, one at a time. UnloadNpcBundleSequence uses this same id list.
	/// </summary>
	IEnumerator LoadNpcBundleSequence()
	{
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213734), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213771), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213800), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213833), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213862), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213891), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213920), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213947), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(213976), null, false));
	}

	/// <summary>
	/// Unlike the load side, each UnloadBundleProc here is started without yield return. All nine
	/// unloads therefore run concurrently, and this coroutine reaches yield break as soon as it is
	/// started. A caller yielding on it resumes before those unloads complete.
	/// </summary>
	IEnumerator UnloadNpcBundleSequence()
	{
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213734), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213771), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213800), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213833), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213862), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213891), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213920), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213947), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(213976), false));
		// The body never yields a value, but it must still be an iterator so it can be passed to
		// StartCoroutine. yield break keeps it that way.
		yield break;
	}

	/// <summary>
	/// Loads five bundles by id in order, waiting for each. The ids match the ones that
	/// UnloadUiBundleSequence releases.
	/// </summary>
	IEnumerator LoadUiBundleSequence()
	{
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(214003), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(214020), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(214037), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(214054), null, false));
		yield return StartCoroutine(LoadBundleProc(StringLookup.GetString2(214071), null, false));
	}

	/// <summary>
	/// Starts the five matching unloads together and ends immediately, in the same way as
	/// UnloadNpcBundleSequence. Code that needs these bundles gone must not rely on this
	/// coroutine's completion.
	/// </summary>
	IEnumerator UnloadUiBundleSequence()
	{
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(214003), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(214020), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(214037), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(214054), false));
		StartCoroutine(UnloadBundleProc(StringLookup.GetString2(214071), false));
		yield break;
	}
}
