/*
 * Keeps the skip button hidden and opens a confirmation popup naming the current tutorial;
 * confirming ends it through the tutorial manager's skip process.
 */
using UnityEngine;

public class TutorialSkip : MonoBehaviour {

	public GameObject SkipPopup;

	void Awake()
	{
		gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () 
	{
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Deactivating here undoes every activation of this object as soon as it happens.
    /// </summary>
    void OnEnable()
    {
        gameObject.SetActive(false);
    }

	void PressedSkipButton()
	{
		UILabel Label = SkipPopup.transform.FindChild("UI_Label_Text").GetComponent<UILabel>();
		if(null != Label)
		{
			string SkipPopText = StringTable.Get(77060);
			string TutorialName = string.Empty;

			int CurTutorialCode = TutorialManager.Instance.GetCurrentTutorialCode();
			
			// Maps the manager's current tutorial code to a name string; codes not listed fall
			// back to the same name as 200004.
			switch(CurTutorialCode)
			{
			    case 200004:
				    TutorialName = StringTable.Get(80175);
				    break;
			    case 200005:
				    TutorialName = StringTable.Get(80177);
				    break;
			    case 200006:
				    TutorialName = StringTable.Get(77104);
				    break;
			    case 200007:
				    TutorialName = StringTable.Get(77325);
				    break;
			    case 200010:
				    TutorialName = StringTable.Get(80234);
				    break;
                case 200009:
                    TutorialName = StringTable.Get(77346);
                    break;
			    case 200011:
				    TutorialName = StringTable.Get(77390);
				    break;
			    case 200012:
				    TutorialName = StringTable.Get(77419);
				    break;
			    default:
				    TutorialName = StringTable.Get(80175);
				    break;
			}

			// The tutorial name fills the format placeholder in the popup text.
			Label.text = string.Format(SkipPopText, TutorialName);
		}
		SkipPopup.SetActive(true);
    }

	void OnOK()
	{
		// Skipping sends the completion request and then waits for it, so this popup closes before
		// the server answers.
		TutorialManager.Instance.TutorialSkipProcess();
		SkipPopup.SetActive(false);
	}

	void OnCancel()
	{
		SkipPopup.SetActive(false);
	}
}
