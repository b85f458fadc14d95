using UnityEngine;
using System.Collections;

public class LevelLoader : MonoBehaviour
{
	private static LevelLoader instance;
	public ParticleSystem loadingBar = null;
	/// <summary>
	/// The loader is built once from the "LevelLoader" resource and kept across loads. Every call
	/// with showLoading reactivates it and starts a new load; without it the level loads at once.
	/// </summary>
	public static void Load(int levelIdx, bool showLoading)
	{
		if(!showLoading)
		{
			Application.LoadLevel(levelIdx);
			return;
		}

		if(null == instance)
		{
			GameObject level = GameObject.Instantiate(Resources.Load("LevelLoader")) as GameObject;
			level.name = "LevelLoader";
			instance = level.GetComponent<LevelLoader>();
			DontDestroyOnLoad(level);
		}

		if(null != instance.loadingBar)
		{
			instance.loadingBarTrans = instance.loadingBar.gameObject.transform;
		}

		instance.gameObject.SetActiveRecursively(true);
		instance.StartCoroutine(instance.LevelLoadWithBar(levelIdx));
	}

	public Transform loadingBarTrans;

	IEnumerator LevelLoadWithBar (int levelIdx) 
	{		
		// 바로 로드하지 않고 바로 실행하게 조치
		yield return new WaitForSeconds(1f);	

		// Low priority gives the frames that animate the bar more time while the scene loads.
		Application.backgroundLoadingPriority = ThreadPriority.Low;		
		AsyncOperation async = Application.LoadLevelAsync(levelIdx);	


		if(null != loadingBar)
		{
			loadingBar.Play ();
		}

		// The bar's starting x is remembered. Progress 0 to 1 eases it from there to 0; e.g. start
		// -200 at progress 0.5 gives -100.
		var loadingBarSizeX = loadingBarTrans.localPosition.x;

		while(!async.isDone) 
		{			
			// 최초 Bar 의 상태는 0. 최종상태는 1

			if(null != loadingBar)
			{
				var t = Mathf.SmoothStep(loadingBarSizeX, 0, async.progress); 
				loadingBarTrans.localPosition = new Vector3(t, loadingBarTrans.localPosition.y, loadingBarTrans.localPosition.z);
			}
			yield return null;

		}

		// Snaps to the end position in case the last progress value fell short of 1.
		loadingBarTrans.localPosition = new Vector3(0f, loadingBarTrans.localPosition.y, loadingBarTrans.localPosition.z);
		yield return 0;

		gameObject.SetActiveRecursively(false);

		// Restores the starting x so the next load begins from the same place.
		loadingBarTrans.localPosition = new Vector3(loadingBarSizeX, loadingBarTrans.localPosition.y, loadingBarTrans.localPosition.z);
	}
}
