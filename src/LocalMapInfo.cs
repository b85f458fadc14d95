/*
 * Handles the local-map stage popup. A stage button's label such as "2-3" is parsed into chapter
 * and stage and checked against the player's progress. If the stage is open, the popup opens and
 * the adventure models are swapped; if not, a cannot-select message appears and the boss and
 * character stay hidden until it closes. GetBack closes the popup, restores the previous UI state,
 * resets the boss renderers' render queue and updates the chapter arrows; OnDestroy repeats the
 * fade and render-queue reset. Two helpers grade the player's value against a recommended one into
 * matching colour and text bands.
 */
using UnityEngine;

public partial class LocalMapInfo : MonoBehaviour {
	GameObject Panel;
	
	public string _stageNumer;
	
	public int nStage;
	public int nChapter;
	
	public UILabel targetUILabel;
	private GameObject goBoss;
	
	public GameObject chapter_Left_Arrow;
	public GameObject chapter_Right_Arrow;

	private GameObject playerObj;
	
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
	
	// Use this for initialization
	void Start () {
		// Panel is found and hidden here, and GetBack and OnMapSelect use it, so they assume Start
		// has already run.
		Panel = gameObject.transform.FindChild("PopUpPanel").gameObject;
		Panel.SetActive(false);
		GameObject header = Util.ObjectFunc.GetGameObjectInGameObject(Panel, "HeaderPanel_01");
		playerObj = transform.parent.FindChild("iPhoneOutGameCharacter").gameObject;
	}

	void OnDestroy()
	{
		UITopBar.Instance.IsFadeOut(false);
		
		Renderer[] renderers = null;
		
		if(goBoss==null)
			return;
		
		renderers = goBoss.GetComponentsInChildren<Renderer>(true);
		
		foreach(Renderer r in renderers)
		{
			// Puts every boss renderer, inactive ones included, back on render queue 2000, Unity's
			// standard geometry queue.
			r.transform.renderer.material.renderQueue = 2000;
		}
		
	}
	
	public void GetBack()
	{
		Panel.SetActive(false);
		
		// Only when the popup is the current UI state is the state restored from the top of the
		// UIStage stack; Peek leaves that entry in place.
		if( GameClient.Instance.CurrentStage == UIStats.e_LOCALMAP_INFO_POPUP )
		{
			if( GameClient.Instance.UIStage.Count > 0 )
			{
				UIBackButton.Instance.isBackState = false;
				GameClient.Instance.CurrentStage = (UIStats)(int)GameClient.Instance.UIStage.Peek();
			}
		}

		UIBackButton.Instance.isStageBack = true;
		
		UITopBar.Instance.IsFadeOut(false);
		
		Renderer[] renderers = null;
		
		// With no boss object the method returns here, so the arrow and model updates below are
		// skipped as well.
		if(goBoss==null)
			return;
		
		renderers = goBoss.GetComponentsInChildren<Renderer>(true);
		
		foreach(Renderer r in renderers)
		{
			r.transform.renderer.material.renderQueue = 2000;
		}
			
		
		// The left arrow is hidden on chapter 0 and the right one on chapter MaxStageCount - 1;
		// e.g. with 5, chapter 4 shows only the left arrow.
		if(InGameData.currentChapter != 0)
			chapter_Left_Arrow.SetActive(true);
		else
			chapter_Left_Arrow.SetActive(false);
		
		if(InGameData.currentChapter != GlobalVar.MaxStageCount - 1)
			chapter_Right_Arrow.SetActive(true);
		else
			chapter_Right_Arrow.SetActive(false);
		
		UIAdventure.Show_Model(3);
	}
	
	public void OnMapSelect(MessageArg _arg)
	{
		// Taps are ignored while a message box is open.
		if (MessageBox.isShow) return;
		string str = string.Empty;
		
		if(OutGameEventTutorial.Instance != null)
		{
			// During the adventure-entry tutorial the selection is forced to "1-1", whichever
			// button was pressed.
			if(OutGameEventTutorial.Instance.OutGameTutorialType == OutGameEventTutorial.OUTGAME_TUTORIAL_TYPE.AdventureEntry)
				str = "1-1";
			else
			{
				targetUILabel = _arg.gameObject.transform.FindChild("Label_MAPNumber").GetComponent<UILabel>();
				str = targetUILabel.text;
			}
		}
		else
		{
			targetUILabel = _arg.gameObject.transform.FindChild("Label_MAPNumber").GetComponent<UILabel>();
			str = targetUILabel.text;
		}

		// The first part is the chapter and the last part the stage, so "3-7" gives chapter 3,
		// stage 7; a label with no '-' gives the same number for both, and non-numeric text makes
		// int.Parse throw.
		char[] delimiterChars = {'-'};
		string[] subStr = str.Split(delimiterChars);

		int checkChap = int.Parse(subStr[0]);
		int checkStage = int.Parse(subStr[subStr.Length - 1]);

		// A stage is open if its chapter is at or below the progressing chapter, or is the next
		// chapter with a stage no higher than the progressing stage plus one; e.g. progress
		// chapter 2, stage 4 opens every stage of chapters 1-2 plus 3-1 to 3-5.
		if(checkChap <= DummyDataManager.Instance.GameUser.m_nProgressingChapter ||
			(checkChap == DummyDataManager.Instance.GameUser.m_nProgressingChapter+1 && checkStage <= DummyDataManager.Instance.GameUser.m_nProgressingStage+1))
		{
			InGameData.currentStage = checkStage;
		
			Panel.SetActive(true);
			// Registers the popup as the current UI state, which GetBack checks before restoring
			// the previous one.
			UIBackButton.Instance.SetCurStage(UIStats.e_LOCALMAP_INFO_POPUP);
			SetStageInfo();
			
			UITopBar.Instance.IsFadeOut(true);

			UIAdventure.Hide_Model(3);
			UIAdventure.Show_Model(4);
		}
		else
		{
			// The boss and character are hidden while the message shows and are brought back by
			// the box's close callback.
			GameObject objAdventureMain = UIManager.Instance.Adventure.obj;
			if(objAdventureMain != null)
			{
				UIAdventure Ad_Script = objAdventureMain.GetComponent<UIAdventure>();
				if(Ad_Script != null)
					Ad_Script.SetBossAndCharacterActive(false);
			}
			MessageBox msgBox =MessageBox.Show(null, StringTable.Get(StringTable.MSG_CANT_SELECT_LOCAL_CHAPTER), true, delegate(){
				if(objAdventureMain != null)
				{
					UIAdventure Ad_Script = objAdventureMain.GetComponent<UIAdventure>();
					if(Ad_Script != null)
						Ad_Script.SetBossAndCharacterActive(true);
				}
			}, MessageBox.PopupDepth.RefPrefab);
			Vector3 v = msgBox.transform.localPosition;
			v.z -= 500;
			msgBox.transform.localPosition = v;
		}
	}

	public void SetStageButtonEvent()
	{
		SetStageInfo();
	}

	private int GetNumberOfStage()
	{
		// Counts the grid's children named Btn_LocalMap0, Btn_LocalMap1 and so on up to the child
		// count; a gap is skipped rather than ending the count, e.g. buttons 0, 1 and 3 among 4
		// children give 3.
		Transform stageGrid =  transform.parent.FindChild("DraggablePanel_LocalMap").transform.GetChild(0);
		int findPatternCnt = 0;
		for(int i =0 ; i < stageGrid.childCount; i++)
		{
			if(stageGrid.FindChild(string.Format("Btn_LocalMap{0}", i)) != null)
			{
				findPatternCnt++;
			}
		}
		return findPatternCnt;

	}
	/// <summary>
	/// Bands sit at 20% and 40% of the recommended value; with 100 recommended, below 60 is red, 60
	/// to under 80 orange, above 140 light green, above 120 up to 140 dark green, and 80 to 120
	/// yellow.
	/// </summary>
	private Color GetTextColor(float recommendedValue, float myValue)
	{
		Color color;
		
		float normalStep = (recommendedValue*0.2f);
		float greatStep = (recommendedValue * 0.4f);
		
		if(myValue < recommendedValue - greatStep)
		{
			//insufficiency, red
			color = new Color(158.0f/255.0f, 0.0f, 0.0f);
		}
		else if(myValue < recommendedValue - normalStep)
		{// ok; lacking, orange
			color = new Color(235.0f/255.0f, 133.0f/255.0f, 57.0f/255.0f);
		}
		else if(myValue > recommendedValue + greatStep)
		{//good; excess, light green
			color = new Color(109.0f/255.0f, 215.0f/255.0f, 29.0f/255.0f);
		}
		else if(myValue > recommendedValue + normalStep)
		{//notice, dark green
			color = new Color(150.0f/255.0f, 227.0f/255.0f, 107.0f/255.0f);
		}
		else
		{
			color = new Color(244.0f/255.0f, 238.0f/255.0f, 0.0f);
		}
		
		return color;
	}
	
	/// <summary>
	/// Uses the same bands, in the same order, as GetTextColor, so the text always matches the
	/// colour.
	/// </summary>
	private string GetDifficultyText(float recommendedValue, float myValue)
	{
		string retString = string.Empty;
		float normalStep = (recommendedValue*0.2f);
		float greatStep = (recommendedValue * 0.4f);
		if(myValue < recommendedValue - greatStep)
		{//insufficiency
			retString = StringTable.INGAMEPOINT_002;
		}
		else if(myValue < recommendedValue - normalStep)
		{//ok
			retString = StringTable.INGAMEPOINT_001;
		}
		else if(myValue > recommendedValue + greatStep)
		{ //excess
			retString = StringTable.INGAMEPOINT_003;
		}
		else if(myValue > recommendedValue + normalStep)
		{//good
			retString = StringTable.INGAMEPOINT_004;
		}
		else
		{	// Notice
			retString = StringTable.INGAMEPOINT_005;
		}
				
		return retString;
	}
}
