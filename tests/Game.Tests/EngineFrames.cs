using System;
using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;

namespace Game.Tests
{
	// The engine stand-in keeps one scene per process: tests that run frames share this collection
	// so they never run at once.
	[CollectionDefinition("Engine")]
	public class EngineCollection
	{
	}

	// A fresh scene, time and saved state for each test, with the game's shipped data folder; the
	// game's statics, which outlive a scene as they outlive a level in the engine, start anew.
	[Collection("Engine")]
	public abstract class EngineTest : IDisposable
	{
		protected EngineTest()
		{
			Engine.Reset();
			DummyDataManager.Instance = null;
			HttpGameServer.URLBase = "";
			InGameData.Initialize();
			GlobalVar._init();
			foreach (Type single in new[] { typeof(AchievementManager), typeof(EventManager), typeof(TutorialManager) })
				single.GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			// the message boxes and touch handlers that a scene left on the game's statics
			((System.Collections.IList)typeof(MessageBox).GetField("openBoxes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
			foreach (System.Reflection.FieldInfo handler in typeof(InputSensor).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
				if (typeof(Delegate).IsAssignableFrom(handler.FieldType))
					handler.SetValue(null, null);
			Engine.SetDataPaths(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), System.IO.Path.Combine(AppContext.BaseDirectory, "Data"));
		}

		public virtual void Dispose()
		{
			Engine.Reset();
		}
	}

	public class EngineFrames : EngineTest
	{

		[Fact]
		public void BillboardFollowsItsTargetEachFrameAndStopsWhenTheTargetGoes()
		{
			var camera = new GameObject("camera");
			camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			var target = new GameObject("target");
			target.transform.position = new Vector3(1f, 2f, 3f);
			var board = new GameObject("board");
			board.SetActive(false);
			var billboard = board.AddComponent<Billboard>();
			billboard.objCamera = camera;
			billboard.objTarget = target;
			board.SetActive(true); // Awake starts the coroutine

			Engine.RunFrame(0.02f);
			Assert.Equal(new Vector3(1f, 2f, 3f), board.transform.position);
			// faces back along the camera's forward (+X after a 90 degree turn)
			Assert.True(Vector3.Distance(board.transform.forward, new Vector3(-1f, 0f, 0f)) < 1e-4f);

			target.transform.position = new Vector3(5f, 0f, 0f);
			Engine.RunFrame(0.02f);
			Assert.Equal(new Vector3(5f, 0f, 0f), board.transform.position);

			UnityEngine.Object.Destroy(target);
			Engine.RunFrame(0.02f);
			Engine.RunFrame(0.02f);
			board.transform.position = Vector3.zero;
			Engine.RunFrame(0.02f);
			Assert.Equal(Vector3.zero, board.transform.position);
		}

		[Fact]
		public void DissolveRaisesTheCutoffOnlyAfterTheDelay()
		{
			var go = new GameObject("fx");
			go.SetActive(false);
			go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Dissolve"));
			go.renderer.material.SetFloat("_Cutoff", 0.25f);
			var dissolve = go.AddComponent<DissolveTimed>();
			dissolve.m_Mat = go.renderer.material;
			dissolve.m_DelayTime = 0.5f;
			dissolve.m_fDestruktionSpeed = 2f;
			go.SetActive(true);

			Engine.RunFrame(0.25f); // Start, then Update at 0.25 s: still waiting
			Assert.Equal(0.25f, dissolve.m_Mat.GetFloat("_Cutoff"));
			Engine.RunFrame(0.25f); // 0.5 s: delay over, the cutoff climbs from m_fTime (0)
			Assert.Equal(0.5f, dissolve.m_Mat.GetFloat("_Cutoff"), 3);
			Engine.RunFrame(0.25f);
			Assert.Equal(1.0f, dissolve.m_Mat.GetFloat("_Cutoff"), 3);
		}

		[Fact]
		public void BrandIntroPlaysForItsTimeThenHidesAndCallsBack()
		{
			PlayerPrefs.SetInt("is_full", 1);
			var bgm = new GameObject("bgm_source");
			var music = bgm.AddComponent<AudioSource>();
			var bi = new GameObject("BI");
			var voice = bi.AddComponent<AudioSource>();
			voice.clip = new AudioClip();
			var anim = bi.AddComponent<UISpriteAnimation>();
			anim.enabled = false;
			var intro = bi.AddComponent<FenretoBI>();
			intro.biPlayTime = 1f;
			bool done = false;
			intro.StartCoroutine(intro.ShowBI(() => done = true));

			Assert.True(anim.enabled);
			Assert.Same(voice.clip, music.clip);
			Engine.Run(4, 0.2f);
			Assert.False(done);
			Assert.True(Engine.RunUntil(() => done, 10, 0.2f));
			Assert.False(bi.activeSelf);
			Assert.Null(music.clip);
		}
	}
}
