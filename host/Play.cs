// The player's actions (--play FILE): the host has no device, so a script gives them, one action a
// line (a line starting with # is a comment):
//
//   tap <object>                  what NGUI's UICamera sends a touched widget (OnPress true, OnPress
//                                 false, OnClick), with the engine touch at the object's screen
//                                 position (began, ended the next frame) that the game's input reads
//   hold <object> <frames>        OnPress true and the touch held for that many frames, then released
//   joystick <dx> <dy> <frames>   a touch on the joystick, moved full over in that direction and held
//   type <object> <text>          the text typed into the object's input (UIInput), as the keyboard
//                                 leaves it
//   back                          the back key (Escape) down for one frame
//   wait <frames>                 frames run
//
// An object is named as GameObject.Find takes it (a name, or a path ending in it); the action waits
// until it is active, at most Timeout frames, else says so and goes on. As in NGUI, a tap or hold
// reaches no object whose collider or button is disabled, nor one outside an open message box: it
// says that the object can't be touched and goes on. After each action it prints
// what the player sees: the windows open under the UI root with their labels, and in a stage the
// player's and the monsters' HP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class Play
{
	public static float DeltaTime = 1f / 30f;
	public const int Timeout = 900;

	/// <summary>
	/// Does the file's actions in turn, until the game quits, and prints what the player sees at the
	/// end.
	/// </summary>
	public static void Run(string file)
	{
		foreach (string line in File.ReadAllLines(file))
		{
			if (Engine.QuitRequested)
				break;
			Act(line);
		}
		Console.WriteLine("[play] end");
		Show();
	}

	/// <summary>
	/// Does one action line, then prints what the player sees.
	/// </summary>
	public static void Act(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		string last = words[words.Length - 1];
		GameObject target;
		switch (words[0])
		{
			case "tap":
				if ((target = WaitFor(Rest(words, 1, words.Length))) != null)
					Tap(target);
				break;
			case "hold":
				if ((target = WaitFor(Rest(words, 1, words.Length - 1))) != null)
					Hold(target, int.Parse(last));
				break;
			case "joystick":
				UIJoystickListener stick = WaitFor("joystick", () => (UIJoystickListener)UnityEngine.Object.FindObjectOfType(typeof(UIJoystickListener)));
				if (stick != null)
					Joystick(stick, float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), int.Parse(last));
				break;
			case "type":
				if ((target = WaitFor(words[1])) != null)
					target.GetComponent<UIInput>().value = Rest(words, 2, words.Length);
				break;
			case "back":
				Back();
				break;
			case "wait":
				Frames(int.Parse(last));
				break;
			default:
				Console.WriteLine("[play] unknown action: " + line.Trim());
				return;
		}
		Console.WriteLine("[play] > " + line.Trim());
		Show();
	}

	/// <summary>
	/// A touch on the object: OnPress(true) with the touch began at its screen position, a frame,
	/// then OnPress(false) and OnClick with the touch ended, a frame.
	/// </summary>
	public static void Tap(GameObject target)
	{
		if (!Touchable(target))
			return;
		Vector2 at = ScreenPoint(target);
		Device.SetTouch(0, at, TouchPhase.Began);
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Frames(1);
		Device.SetTouch(0, at, TouchPhase.Ended);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Frames(1);
	}

	/// <summary>
	/// The object pressed (OnPress true, the touch began then resting) for that many frames, then
	/// released (OnPress false, the touch ended) for a frame.
	/// </summary>
	public static void Hold(GameObject target, int frames)
	{
		if (!Touchable(target))
			return;
		Vector2 at = ScreenPoint(target);
		Device.SetTouch(0, at, TouchPhase.Began);
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Frames(frames);
		Device.SetTouch(0, at, TouchPhase.Ended);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Frames(1);
	}

	// NGUI's rule: a touch reaches no object whose collider or button is disabled, nor, while a
	// message box is up, one outside the box.
	static bool Touchable(GameObject target)
	{
		Collider collider = target.GetComponent<Collider>();
		UIButton button = target.GetComponent<UIButton>();
		MessageBox[] boxes = UnityEngine.Object.FindObjectsOfType<MessageBox>();
		if ((collider == null || collider.enabled) && (button == null || button.enabled) && (boxes.Length == 0 || target.transform.IsChildOf(boxes[boxes.Length - 1].transform)))
			return true;
		Console.WriteLine("[play] " + target.name + " can't be touched");
		return false;
	}

	/// <summary>
	/// A touch began on the stick's centre (where UIJoystickListener puts it, through the game's UI
	/// camera), moved past its rim in the direction (dx, dy) and held there for that many frames,
	/// then lifted.
	/// </summary>
	public static void Joystick(UIJoystickListener stick, float dx, float dy, int frames)
	{
		Vector2 centre = ScreenPoint(stick.BGSprite.gameObject);
		Vector2 over = centre + new Vector2(dx, dy).normalized * Screen.height;
		Device.SetTouch(0, centre, TouchPhase.Began);
		Frames(1);
		Device.SetTouch(0, over, TouchPhase.Moved);
		Frames(frames);
		Device.SetTouch(0, over, TouchPhase.Ended);
		Frames(1);
	}

	/// <summary>
	/// The back key down for one frame, up the next.
	/// </summary>
	public static void Back()
	{
		Device.PressKey(KeyCode.Escape);
		Frames(1);
		Device.ReleaseKey(KeyCode.Escape);
		Frames(1);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
			Engine.RunFrame(DeltaTime);
	}

	static string Rest(string[] words, int from, int to)
	{
		return string.Join(" ", words, from, Math.Max(0, to - from));
	}

	static GameObject WaitFor(string name)
	{
		return WaitFor(name, () => GameObject.Find(name));
	}

	// Runs frames until the object is there (active), at most Timeout frames.
	static T WaitFor<T>(string name, Func<T> find) where T : UnityEngine.Object
	{
		for (int n = 0; n <= Timeout && !Engine.QuitRequested; n++)
		{
			T found = find();
			if (found != null)
				return found;
			Engine.RunFrame(DeltaTime);
		}
		Console.WriteLine("[play] no active " + name + " after " + Timeout + " frames; going on");
		return null;
	}

	/// <summary>
	/// Where the player sees the object: through the game's UI camera (InputDispatcher's, whose
	/// rays the game casts), else the deepest camera drawing its layer, else the screen's centre.
	/// </summary>
	static Vector2 ScreenPoint(GameObject target)
	{
		Camera camera = InputDispatcher.Instance != null ? InputDispatcher.Instance.UICamera : null;
		if (camera == null)
		{
			foreach (Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
			{
				if (c.enabled && (c.cullingMask & (1 << target.layer)) != 0 && (camera == null || c.depth > camera.depth))
					camera = c;
			}
		}
		if (camera == null)
			return new Vector2(Screen.width / 2f, Screen.height / 2f);
		Vector3 at = camera.WorldToScreenPoint(target.transform.position);
		return new Vector2(at.x, at.y);
	}

	/// <summary>
	/// Prints the open windows of UIManager (its panels) and the boxes the game opens beside them
	/// (NotEnoughBox) with their active labels' texts, and in a
	/// stage the in-game UI's labels and the player's, the monsters' and the PVP or raid fighters' HP,
	/// and in a raid the boss's HP and the raid's timer.
	/// </summary>
	public static void Show()
	{
		if (UIManager.Instance != null)
		{
			foreach (FieldInfo field in typeof(UIManager).GetFields())
			{
				if (field.FieldType == typeof(UIManager.Panel))
					ShowWindow(field.Name, (UIManager.Panel)field.GetValue(UIManager.Instance));
				else if (field.FieldType == typeof(UIManager.Panel[]))
				{
					UIManager.Panel[] panels = (UIManager.Panel[])field.GetValue(UIManager.Instance);
					for (int i = 0; i < panels.Length; i++)
						ShowWindow(field.Name + "[" + i + "]", panels[i]);
				}
			}
		}
		foreach (NotEnoughBox box in UnityEngine.Object.FindObjectsOfType<NotEnoughBox>())
			ShowLabels(box.GetType().Name, box.gameObject);
		if (InGameInitializer.Instance == null)
			return;
		if (InGameInitializer.Instance.UIInGame != null)
			ShowLabels("UI_InGame", InGameInitializer.Instance.UIInGame);
		PlayerActor player = InGameInitializer.Instance.PlayerActorInst;
		if (player != null)
			Console.WriteLine("[play] player HP " + player.HP + "/" + player.OriginHP + " at (" + player.transform.position.x.ToString("0.0") + ", " + player.transform.position.z.ToString("0.0") + "), weapon " + InGameData.CharItemInfo.Weapon.Code + (player.IsCinematic ? ", in a cut-scene (no control)" : ""));
		List<string> monsters = new List<string>();
		foreach (EnemyActor enemy in EnemyManager.Instance.dicEnemyList.Values)
		{
			if (enemy != null)
				monsters.Add(enemy.name + " " + enemy.HP + "/" + enemy.OriginHP);
		}
		Console.WriteLine("[play] monsters: " + (monsters.Count > 0 ? string.Join(", ", monsters) : "none"));
		// the boss's gauge on the in-game UI (EnemyActor fills it as the boss is hit)
		GameObject bossGauge = GameObject.Find("UIInGame/Panel_InGame/Root_BossGuage/Window_BossGuage/Transform_BossGauge");
		if (bossGauge != null && EnemyManager.Instance.bossEnemy != null)
			Console.WriteLine("[play] boss gauge " + bossGauge.GetComponent<UISprite>().fillAmount.ToString("0.00"));
		// PVP and raid fighters (each side's heroes and helpers)
		List<string> fighters = new List<string>();
		foreach (PlayerActor fighter in EnemyManager.Instance.dicPvpList.Values)
		{
			if (fighter != null)
				fighters.Add(fighter.GetType().Name + " " + fighter.HP + "/" + fighter.OriginHP);
		}
		if (fighters.Count > 0)
			Console.WriteLine("[play] fighters: " + string.Join(", ", fighters));
		PVPGameMode match = GameClient.Instance.pvpGameModeInfo;
		if (match != null && match.EnemyInfo1 != null && fighters.Count > 0)
			Console.WriteLine("[play] rival: " + match.EnemyInfo1.n + ", power " + match.EnemyInfo1.bp);
		// the boss raid's boss HP and its timer's text (InGamePause counts it down from 10:00)
		if (GlobalVar.GameMode == EGameMode.E_GM_BOSSRAID)
		{
			GameObject ui = Util.UtilUI.GetInGameUI();
			UILabel timer = ui != null ? Util.UtilUI.FindComponent<UILabel>(ui, "LayOut/BossRaid_TimerBar/Root_TimerInfo/BossRaid_Count/Object001/Event_playTimeSet/BossRaid_TimerText") : null;
			EnemyActor boss = EnemyManager.Instance.bossEnemy != null ? EnemyManager.Instance.bossEnemy.GetComponent<EnemyActor>() : null;
			Console.WriteLine("[play] raid: boss HP " + (boss != null ? boss.HP + "/" + boss.OriginHP : "none") + ", timer " + (timer != null ? timer.text : "none"));
		}
	}

	static void ShowWindow(string name, UIManager.Panel panel)
	{
		if (panel != null && panel.IsShow())
			ShowLabels(name, panel.obj);
	}

	static void ShowLabels(string name, GameObject window)
	{
		List<string> texts = new List<string>();
		foreach (UILabel label in window.GetComponentsInChildren<UILabel>())
		{
			if (label.enabled && !string.IsNullOrEmpty(label.text))
				texts.Add(label.name + " \"" + label.text + "\"");
		}
		Console.WriteLine("[play] window " + name + (texts.Count > 0 ? ": " + string.Join(", ", texts) : ""));
	}
}
