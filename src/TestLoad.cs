/*
 * On start, registers itself as the static instance and can begin loading a fixed scene
 * asynchronously.
 */
using UnityEngine;

public class TestLoad : MonoBehaviour {

	[HideInInspector]
	public static TestLoad Instance;

	[HideInInspector]
	public string ModelName;


	void Start () {
		Instance = this;
		ModelName = "";
	}

	void Load(MessageArg _arg)
	{
		AsyncOperation Ao = Application.LoadLevelAsync("PrisonHard");
	}

}
