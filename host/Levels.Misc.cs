// What a stage level holds for the sound and the cut-scenes: no scene is written, so the stage's
// entries make it here.
using UnityEngine;

public static class MiscLevels
{
	/// <summary>
	/// The sound manager of a stage: its state machine (the SoundManager template) and its audio
	/// source; the stage's end (InGamePause.ShutDown.cs:538) and the player's low-HP sound
	/// (PlayerActor.cs:460) read its Instance.
	/// </summary>
	public static GameObject SoundManager()
	{
		GameObject go = new GameObject("SoundManager");
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		go.AddComponent<PlayMakerFSM>().fsmTemplate = "SoundManager";
		go.AddComponent<SoundManager>();
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// A cinematic trigger of a stage, behind the start (the waves are ahead) beyond the 10 m of the
	/// hero's victory run after a clear (InGamePause.ShutDown.cs:552): walking into it starts
	/// its cut-scene (the player placed at its begin point, his control taken) and after its end frame
	/// he is given back his control at its end point, outside it on the waves' side (the walk on
	/// doesn't enter it again). It looks the player up a frame after it starts
	/// (CinematicTrigger.Start), so it is shown by the zone the player stands in once he is built (an
	/// ObjectHideTrigger). Its clips, actors and effects are designer data not in
	/// src/: it holds none. Its scene parts: the camera point (with its animation) and the UI camera
	/// it looks up (CinematicTrigger.cs:199).
	/// </summary>
	public static void CinematicTrigger()
	{
		new GameObject("NGUI");
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.transform.parent = GameObject.Find("NGUI").transform;
		GameObject uiCamera = new GameObject("Camera");
		uiCamera.transform.parent = uiRoot.transform;
		uiCamera.AddComponent<Camera>();

		GameObject go = new GameObject("CinematicTrigger");
		go.SetActive(false);
		go.transform.position = new Vector3(0f, 0f, -14f);
		CinematicTrigger trigger = go.AddComponent<CinematicTrigger>();
		Zone(go, new Vector3(3f, 4f, 3f));
		trigger.SerializablePlayerData = new CinematicPlayerSData[0];
		trigger.SerializableCamData = new CinematicCameraSData[0];
		trigger.SerializableData = new CinematicTriggerSData[0];
		trigger.SerializableEffectData = new CinematicTriggerEffectSData[0];
		trigger.SerializableEnemyData = new CinematicTriggerEnemySpawnData[0];
		trigger.SerializableShakeData = new CinematicTriggerShakeData[0];
		trigger.BeginPoint = Point(go, "BeginPoint", Vector3.zero);
		trigger.EndPoint = Point(go, "EndPoint", new Vector3(0f, 0f, 3f));
		trigger.CamPoint = Point(go, "CamPoint", new Vector3(0f, 6f, -6f));
		trigger.CamPoint.gameObject.AddComponent<Animation>();
		trigger.EndFrame = 60f;

		GameObject reveal = new GameObject("CinematicZone");
		reveal.SetActive(false);
		reveal.transform.position = new Vector3(0f, 0f, -8f);
		ObjectHideTrigger shows = reveal.AddComponent<ObjectHideTrigger>();
		shows.objects = new[] { go };
		shows.isHiding = false;
		shows.isSmooth = false;
		Zone(reveal, new Vector3(8f, 4f, 20f));
		reveal.SetActive(true);
	}

	// A trigger's box that the player's collider meets: any type but the player's own (a trigger of
	// the player's type never meets him), one no actor's collider reacts to.
	internal static void Zone(GameObject trigger, Vector3 size)
	{
		BoxCollider box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		trigger.AddComponent<TriggerPlayerCollider>().TypeID = COLLIDERTYPE.COLL_PVPBODY;
	}

	static Transform Point(GameObject parent, string name, Vector3 at)
	{
		GameObject point = new GameObject(name);
		point.transform.parent = parent.transform;
		point.transform.localPosition = at;
		return point.transform;
	}
}
