// Stand-in for the NGUI plug-in: see README.md.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public Transform foreground;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	/// Clamped to 0..1; a change fills a filled foreground sprite and calls onChange.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIBasicSprite sp = foreground != null ? foreground.GetComponent<UIBasicSprite>() : null;
			if (sp != null && sp.type == UIBasicSprite.Type.Filled) sp.fillAmount = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar
{
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}

/// A check box or, with a group number, one option of a radio group. UIToggle.list holds the
/// enabled ones.
public class UIToggle : MonoBehaviour
{
	static public BetterList<UIToggle> list = new BetterList<UIToggle>();
	/// The toggle whose onChange is running.
	static public UIToggle current;

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true;
	bool mStarted;
	bool mSetBeforeStart;

	/// Before Start the value is kept and applied (with onChange) at Start.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (mStarted)
			{
				Set(value);
				return;
			}
			startsActive = value;
			mSetBeforeStart = true;
		}
	}

	public bool isChecked
	{
		get { return value; }
		set { this.value = value; }
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	/// The state from the scene is taken quietly; one set by code before Start is applied.
	void Start()
	{
		mStarted = true;
		mIsActive = mSetBeforeStart ? !startsActive : startsActive;
		if (mSetBeforeStart) Set(startsActive);
		else if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			UIToggle[] all = list.ToArray();
			foreach (UIToggle t in all) if (t != this && t != null && t.group == group) t.value = false;
		}
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}

	/// A tap turns it over; the option on in a group stays on.
	void OnClick()
	{
		if (enabled && (group == 0 || !value)) value = !value;
	}
}

/// Shows its objects while its toggle is on (and the others while it is off).
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void Toggle()
	{
		bool val = UIToggle.current.value;
		if (!enabled) return;
		foreach (GameObject go in activate) if (go != null) go.SetActive(val);
		foreach (GameObject go in deactivate) if (go != null) go.SetActive(!val);
	}
}

/// A text field: the label shows the value, or the default text while the value is empty.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	void UpdateLabel()
	{
		if (label == null && gameObject != null) label = GetComponentInChildren<UILabel>();
		if (label != null) label.text = mValue.Length == 0 ? mDefaultText : mValue;
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

/// Clicks its object when its key goes down (as a touch would: press, release, click).
public class UIKeyBinding : MonoBehaviour
{
	public KeyCode keyCode = KeyCode.None;

	void Update()
	{
		if (!Input.GetKeyDown(keyCode)) return;
		SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

/// Sets its label's text from the localisation key; with no texts loaded the key is shown.
public class UILocalize : MonoBehaviour
{
	[SerializeField] string mKey;

	public string key
	{
		get { return mKey; }
		set
		{
			mKey = value;
			if (isActiveAndEnabled) Apply();
		}
	}

	void OnEnable()
	{
		Apply();
	}

	void Apply()
	{
		if (string.IsNullOrEmpty(mKey)) return;
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null) lbl.text = Localization.Get(mKey);
	}
}

/// Which layers take UI events; there is no input device to read.
public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;
}

public class UISpriteAnimation : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
}

public class UIPlayTween : MonoBehaviour
{
}

public class UIEventTrigger : MonoBehaviour
{
}

public class UIButtonKeys : MonoBehaviour
{
}

public class UIDragDropContainer : MonoBehaviour
{
}

public class UICursor : MonoBehaviour
{
}

public class TypewriterEffect : MonoBehaviour
{
}

public class SpinWithMouse : MonoBehaviour
{
}

public class InvBaseItem
{
}

public class InvGameItem
{
}
