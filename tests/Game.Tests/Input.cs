using UnityEngine;
using UnityEngine.StandIn;

namespace Game.Tests
{
	// The host's player actions, through the engine's input and NGUI's button.
	public class PlayerInput : EngineTest
	{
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
			MessageBox.Show("", "", true);
			Play.Act("tap Btn_Ok");
			Assert.Equal(0, receiver.clicks);

			Play.Act("tap MessageBox/OK");
			Play.Act("tap Btn_Ok");
			Assert.Equal(1, receiver.clicks);
		}
	}
}
