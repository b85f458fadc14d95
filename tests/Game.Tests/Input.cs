using UnityEngine;
using UnityEngine.StandIn;

namespace Game.Tests
{
	// The host's player actions, through the engine's input and NGUI's button.
	public class PlayerInput : EngineTest
	{
		/// <summary>
		/// Counts what reaches the button: the EventDelegate binds Clicked by its name, and Update
		/// counts each frame in which Escape went down.
		/// </summary>
		class Receiver : MonoBehaviour
		{
			public int clicks;
			public int escapeDownFrames;

			void Clicked()
			{
				clicks++;
			}

			void Update()
			{
				if (Input.GetKeyDown(KeyCode.Escape))
					escapeDownFrames++;
			}
		}

		class CountingListener : InputListener
		{
			public int downs, moves;
			public override void OnTouchDown(Vector2 position) { downs++; }
			public override void OnTouchMove(Vector2 position) { moves++; }
			public override void OnTouchUp(Vector2 position) { }
			public override void OnTouchDragMove(Vector2 deltaPos) { }
			public override void OnTouchPinchMove(float delta) { }
			public override void OnCancelTouch() { }
		}

		[Fact]
		public void AUIListenerGetsATouchDownAndEachMoveOnce()
		{
			Camera camera = new GameObject("UICamera").AddComponent<Camera>();
			camera.transform.position = new Vector3(0f, 0f, -10f);
			GameObject control = new GameObject("Control");
			// Layer 8 is the same number the dispatcher is given below as its UI layer.
			control.layer = 8;
			control.AddComponent<BoxCollider>();
			CountingListener listener = control.AddComponent<CountingListener>();
			listener.LayerID = 0;
			new GameObject("InputSensor").AddComponent<InputSensor>();
			GameObject go = new GameObject("InputDispatcher");
			// The dispatcher is built inactive so that its camera and layer are set before
			// SetActive(true) wakes it.
			go.SetActive(false);
			InputDispatcher dispatcher = go.AddComponent<InputDispatcher>();
			dispatcher.UICamera = camera;
			dispatcher.UIUnityLayerID = 8;
			go.SetActive(true);

			Vector3 at = camera.WorldToScreenPoint(control.transform.position);
			Device.SetTouch(0, at, TouchPhase.Began);
			Engine.RunFrame(1f / 30f);
			// The touch moves one pixel on each axis, and each phase gets exactly one frame, so
			// each count should be exactly one.
			Device.SetTouch(0, (Vector2)at + Vector2.one, TouchPhase.Moved);
			Engine.RunFrame(1f / 30f);
			Assert.Equal(1, listener.downs);
			Assert.Equal(1, listener.moves);
		}

		[Fact]
		public void ATapReachesTheButtonsOnClickAndBackIsDownForOneFrame()
		{
			GameObject button = new GameObject("Btn_Ok");
			Receiver receiver = button.AddComponent<Receiver>();
			button.AddComponent<UIButton>().onClick.Add(new EventDelegate(receiver, "Clicked"));

			Play.Act("tap Btn_Ok");
			Assert.Equal(1, receiver.clicks);
			Assert.Empty(Input.touches);

			Play.Act("back");
			// Escape is down for one frame only, so Update sees GetKeyDown once and GetKey is
			// false afterwards.
			Engine.RunFrame(1f / 30f);
			Assert.Equal(1, receiver.escapeDownFrames);
			Assert.False(Input.GetKey(KeyCode.Escape));
		}

		[Fact]
		public void ATapReachesNoDisabledColliderNorAButtonUnderAnOpenMessageBox()
		{
			GameObject button = new GameObject("Btn_Ok");
			Receiver receiver = button.AddComponent<Receiver>();
			button.AddComponent<UIButton>().onClick.Add(new EventDelegate(receiver, "Clicked"));
			BoxCollider collider = button.AddComponent<BoxCollider>();
			collider.enabled = false;

			Play.Act("tap Btn_Ok");
			collider.enabled = true;
			// The first tap met the disabled collider and this one meets the open box, so neither
			// may click.
			MessageBox.Show("", "", true);
			Play.Act("tap Btn_Ok");
			Assert.Equal(0, receiver.clicks);

			// Closing the box with its OK lets the same tap through.
			Play.Act("tap MessageBox/OK");
			Play.Act("tap Btn_Ok");
			Assert.Equal(1, receiver.clicks);
		}
	}
}
