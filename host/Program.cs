// The start: a console program doing the engine's part of the game's first scene. It sets the
// data paths and level names, starts the game server stand-in in-process (or uses one already
// running), makes the first level's objects through the level table (host/Levels.cs: the login
// scene's UI root with UIManager, IndicatorManager, UIShopManager and the audio listener, AssetBundleManager,
// NetConnect, the title image and GameClient with its DataManager; then each level's own as it
// loads) and the lobby window's labels, then runs frames until Application.Quit or the frame limit,
// or does the player's actions of a script (host/Play.cs). The engine stand-in's Debug prints what
// the game logs; at the end the host prints what the lobby window shows.
//
//   dotnet run --project host -- [--data <folder>] [--frames <n>] [--dt <seconds>] [--play <file>]
//                                [--port <n>] [--player <file>] [--no-server] [--server-only]
//
//   --data         persistent data folder (PlayerPrefs, saved settings); default: a new temp folder
//   --frames       frame limit (default 3000); --dt frame time in seconds (default 1/30)
//   --play         the player's actions, one a line (tap <object>, hold <object> <frames>,
//                  joystick <dx> <dy> <frames>, back, wait <frames>; see Play.cs), done in place of
//                  the frame limit; "[play]" lines print what the player sees after each
//   --port         the game server's port on 127.0.0.1 (default 18080, the port the shipped settings
//                  name; 0 picks a free one and the settings are rewritten to it); the chat server's
//                  is the next one
//   --player       the stand-in's seed of a new player (default: its player.json)
//   --no-server    don't start the stand-in: one runs already on --port
//   --server-only  run only the game server stand-in until Enter (or until killed)
//   --example      run only the example of the PlayMaker and uSequencer stand-ins (examples/)
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using GameServerStandIn;

public static class GameHost
{
	public const int ShippedPort = 18080;

	public static int Main(string[] args)
	{
		string persistent = null;
		int frames = 3000;
		float dt = 1f / 30f;
		int port = ShippedPort;
		bool startServer = true;
		bool serverOnly = false;
		string playerFile = null;
		string playFile = null;

		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--data": persistent = args[++i]; break;
				case "--frames": frames = int.Parse(args[++i]); break;
				case "--dt": dt = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
				case "--port": port = int.Parse(args[++i]); break;
				case "--player": playerFile = args[++i]; break;
				case "--play": playFile = args[++i]; break;
				case "--no-server": startServer = false; break;
				case "--server-only": serverOnly = true; break;
				case "--example": return FsmAndSequence.Run();
				default:
					Console.Error.WriteLine("unknown option " + args[i]);
					return 2;
			}
		}

		GameServer server = startServer ? GameServer.Start(port, playerFile) : null;
		if (server != null)
		{
			port = server.Port;
			Console.WriteLine("[host] game server stand-in on " + server.URLBase + (server.Chat != null ? ", chat server stand-in on port " + server.Chat.Port : ""));
		}
		if (serverOnly)
		{
			Console.WriteLine("[host] press Enter to stop");
			if (Console.ReadLine() == null)
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			server.Dispose();
			return 0;
		}

		try
		{
			if (persistent == null)
				persistent = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(persistent);

			Boot(persistent, PrepareData(Path.Combine(AppContext.BaseDirectory, "Data"), port, persistent));
			int run;
			if (playFile != null)
			{
				Play.DeltaTime = dt;
				Play.Run(playFile);
				run = Time.frameCount;
			}
			else
				run = Engine.Run(frames, dt);

			PrintLobby();
			Console.WriteLine("[host] " + run + " frames, level " + Application.loadedLevel + " (" + Application.loadedLevelName + ")" + (Engine.QuitRequested ? ", quit" : ""));
		}
		finally
		{
			if (server != null)
				server.Dispose();
		}
		return 0;
	}

	/// <summary>
	/// The engine's part of the first scene, up to the frames: paths, levels and their table, the
	/// device's saved guest, and the first level (its objects made by the table's entry). Tests
	/// call it too.
	/// </summary>
	public static GameClient Boot(string persistentDataPath, string dataPath)
	{
		Engine.SetDataPaths(persistentDataPath, dataPath);
		Engine.SetLevelNames("00_LoginScene", "01_VideoLogo", "02_PlatFormUnSupport");
		Engine.LevelLoaded = Levels.Loaded;

		SeedReturningGuest();

		Engine.SetLoadedLevel((int)SCENE.Login, "00_LoginScene");
		return (GameClient)UnityEngine.Object.FindObjectOfType(typeof(GameClient));
	}

	/// <summary>
	/// The login scene's objects that the boot reads (the level table's entry for it): the UI root
	/// with UIManager, IndicatorManager and the audio listener, AssetBundleManager, NetConnect, the
	/// hero creation's part, the title image and GameClient with its DataManager.
	/// </summary>
	internal static void LoginScene()
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIManager>();
		uiRoot.AddComponent<IndicatorManager>();
		uiRoot.AddComponent<UIShopManager>();
		Child(uiRoot, StaticHolders.StringLookup.GetString2(64091)).AddComponent<AudioListener>();

		new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
		new GameObject("NetConnect").AddComponent<ServerConnetCheck>();
		CharacterSelectScene();

		GameObject title = new GameObject("TitleImage");

		// Like a scene load: the inspector fields are set before Awake runs.
		GameObject client = new GameObject("GameClient");
		client.SetActive(false);
		GameClient gameClient = client.AddComponent<GameClient>();
		gameClient.titleIamge = title;
		gameClient.DataManager = client.AddComponent<DataManager>();
		client.SetActive(true);
	}

	/// <summary>
	/// The hero creation/select part of the scene that the game's code finds: the UI root with its
	/// camera, the creation window with the children it looks up, the three heroes (no art: empty
	/// models with their attachment points) on their stands, the turning camera and the lights.
	/// </summary>
	static void CharacterSelectScene()
	{
		new GameObject("@UI_Root");
		new GameObject("NGUIRootCamera").AddComponent<Camera>();

		GameObject window = new GameObject("CreateCharacter_UI_Prefab");
		window.SetActive(false);
		foreach (string moving in new[] { "CharacterJob", "Stats_Info", "Btn_Left", "Btn_Right" })
			AtPath<TweenPosition>(window, moving);
		foreach (string label in new[] { "CharacterJob/UpText1/Text_Name", "CharacterJob/UpText2/Text_Desc", "CharacterJob/DownText/Text", "CharInfo",
			"Btn_Create/Text", "Btn_Select/Gold/Text", "Btn_Select/Selected/Text_shadow", "Btn_Select/TypeText" })
			AtPath<UILabel>(window, label);
		foreach (string stats in new[] { "Stats_Have", "Stats_NonHave_Create", "Stats_NonHave_Select" })
		{
			foreach (string label in new[] { "Text_HP", "Text_Atk", "Text_ATPD", "Text_Def", "Name" })
				AtPath<UILabel>(window, stats + "/" + label);
		}
		foreach (string gauge in new[] { "HpGuage", "AttackGuage", "DfenceGuage", "CriticalGuage" })
			AtPath<UISprite>(window, "Stats_NonHave_Create/" + gauge);
		Raven_ButtonMessage create = AtPath<Raven_ButtonMessage>(window, "Btn_Create");
		create.target = window;
		create.functionName = "CreateCharacter";
		window.AddComponent<CreateCharacter_UI>();
		window.SetActive(true);

		GameObject scene = new GameObject("CharacterSelect");
		scene.SetActive(false);
		CharacterSelect select = scene.AddComponent<CharacterSelect>();
		select.renderSettings = new CharacterSelectRenderSettings();
		select.characterCamera = AtPath<TweenRotation>(scene, "Camera").transform;
		select.lukePosition = Child(scene, "LukePosition").transform;
		select.nyelPosition = Child(scene, "NyelPosition").transform;
		select.bangoPosition = Child(scene, "BangoPosition").transform;
		select.lukeLight = Child(scene, "LukeLight");
		select.nyelLight = Child(scene, "NyelLight");
		select.bangoLight = Child(scene, "BangoLight");
		foreach (string hero in new[] { UISelectCharacterManager.LukeFileName, UISelectCharacterManager.NyelFileName, UISelectCharacterManager.BangoFileName })
		{
			GameObject model = new GameObject(hero);
			model.AddComponent<Animation>();
			foreach (string point in new[] { "con_Head_unequip", "con_Head_equip", "con_Weapon_equip_L", "con_Weapon_unequip_L", "con_Weapon_equip_R", "con_Weapon_unequip_R" })
				Child(model, point);
		}
		scene.SetActive(true);
	}

	/// <summary>
	/// The object at path under root (made where missing) with a new component T.
	/// </summary>
	static T AtPath<T>(GameObject root, string path) where T : Component
	{
		Transform at = root.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = at.FindChild(name);
			at = next != null ? next : Child(at.gameObject, name).transform;
		}
		return at.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// What the hero creation or the lobby window shows, as the game's code set it: their labels
	/// and the lobby's hero model under its root with the clips it was given.
	/// </summary>
	static void PrintLobby()
	{
		CreateCharacter_UI creation = UnityEngine.Object.FindObjectOfType(typeof(CreateCharacter_UI)) as CreateCharacter_UI;
		if (creation != null)
		{
			foreach (UILabel label in creation.GetComponentsInChildren<UILabel>())
			{
				if (!string.IsNullOrEmpty(label.text))
					Console.WriteLine("[host] hero creation " + label.name + ": " + label.text);
			}
		}
		UIMain ui = UnityEngine.Object.FindObjectOfType(typeof(UIMain)) as UIMain;
		if (ui == null)
			return;
		foreach (UILabel label in ui.GetComponentsInChildren<UILabel>(true))
			Console.WriteLine("[host] lobby " + label.name + ": " + label.text);
		foreach (UILabel label in UITopBar.Instance.GetComponentsInChildren<UILabel>(true))
			Console.WriteLine("[host] lobby top bar " + label.name + ": " + label.text);
		Transform root = ui.transform.FindChild("Char_Root");
		Console.WriteLine("[host] lobby hero model: " + (root.childCount > 0 ? root.GetChild(0).name : "none"));
		PlayerTotalSet set = root.childCount > 0 ? root.GetChild(0).GetComponent<PlayerTotalSet>() : null;
		if (set == null)
			return;
		foreach (AnimationState state in set.Model.animation)
			Console.WriteLine("[host] lobby hero model clip: " + state.name);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// The game has no guest login screen: the device is made that of a returning guest (the
	/// sign-in SDK's saved player id is the saved GuestPID), so the boot signs in and opens the
	/// game session at once.
	/// </summary>
	static void SeedReturningGuest()
	{
		NMSession.CreateSession();
		NMSession.GetInstance().SignIn(null);
		PlayerPrefs.SetString(GlobalString.GuestPID, NMSession.GetInstance().GetPlayerID());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The shipped data folder, or, when the game server is on another port than the shipped
	/// settings name, a copy of it (under the persistent folder) whose settings name that port (and
	/// the chat server's, the next one).
	/// </summary>
	public static string PrepareData(string shippedDataPath, int port, string persistentDataPath)
	{
		if (port == ShippedPort)
			return shippedDataPath;

		string copy = Path.Combine(persistentDataPath, "Data-" + port);
		foreach (string file in Directory.GetFiles(shippedDataPath, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(copy, Path.GetRelativePath(shippedDataPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			if (Path.GetFileName(file).StartsWith("url_info_"))
				File.WriteAllText(target, File.ReadAllText(file).Replace("127.0.0.1:" + ShippedPort, "127.0.0.1:" + port));
			else if (Path.GetFileName(file).StartsWith("chat_server_info_"))
				File.WriteAllText(target, File.ReadAllText(file).Replace("\"PORT\":" + (ShippedPort + 1), "\"PORT\":" + (port + 1)));
			else
				File.Copy(file, target, true);
		}
		return copy;
	}
}
