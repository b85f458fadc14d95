/*
 * Checks that a view file under the data path's Resources folder loads as a prefab. In the
 * instantiated copy, the root component's fields point at the copy's own nodes, labels and active
 * flags are set, and a button's click reaches the root's handler.
 */
using System.IO;
using UnityEngine;

namespace Game.Tests
{
	/// <summary>
	/// The root component the view names; @ references fill title and pages, and clicks counts
	/// OnClickNext calls.
	/// </summary>
	public class ViewPanel : MonoBehaviour
	{
		public UILabel title;
		public GameObject[] pages;
		public int clicks;

		public void OnClickNext() { clicks++; }
	}

	// The prefab loader: a view file under <dataPath>/Resources builds the prefab that Resources.Load gives.
	public class Views : EngineTest
	{
		[Fact]
		public void AViewBuildsItsTreeWithReferencesIntoTheCopyAndButtonsReachTheirHandler()
		{
			string dir = Path.Combine(Application.persistentDataPath, "Data");
			Directory.CreateDirectory(Path.Combine(dir, "Resources", "Prefabs"));
			File.WriteAllLines(Path.Combine(dir, "Resources", "Prefabs", "Panel.view"), new[] {
				"# a test view",
				"Panel | ViewPanel title=@Frame/Title pages=[@Frame @\"Page 2\"]",
				"\tFrame",
				"\t\tTitle | UILabel text=\"Hello there\"",
				"\t\"Page 2\" | GameObject active=false",
				"\tNext | UIButton onClick=@:OnClickNext",
			});
			UnityEngine.StandIn.Engine.SetDataPaths(Application.persistentDataPath, dir);

			ViewPanel prefab = Resources.Load<ViewPanel>("Prefabs/Panel");
			ViewPanel panel = ((GameObject)Object.Instantiate(prefab.gameObject)).GetComponent<ViewPanel>();

			Assert.Same(panel.transform.Find("Frame/Title").GetComponent<UILabel>(), panel.title);
			Assert.Equal("Hello there", panel.title.text);
			Assert.Equal(new[] { "Frame", "Page 2" }, System.Array.ConvertAll(panel.pages, p => p.name));
			Assert.False(panel.pages[1].activeSelf);
			panel.transform.Find("Next").gameObject.SendMessage("OnClick");
			Assert.Equal(1, panel.clicks);
			// The prefab's count stays zero, so the click reached the copy's component only.
			Assert.Equal(0, prefab.clicks);
		}
	}
}
