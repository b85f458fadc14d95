using UnityEngine;

/// <summary>
/// Gauge drawn from a child UISlider's foreground sprite. It throws if no UISlider child exists.
/// </summary>
public class GaugeBar : MonoBehaviour 
{
	private	UISprite	bar;
	public	UISprite	Foreground;
	public	UISprite	Background;
	private	
	// Use this for initialization
	void Awake () 
	{
		// Init runs in Awake, so the bar is full before first use.
		Init();
	}

	// 초기화 (읽어오기 부분)
	public void Init()
	{
		UISlider	slider	= GetComponentInChildren<UISlider>();
		bar	= slider.foreground.GetComponent<UISprite>();
		Reset();
	}
	
	public Vector3 position
	{
		get
		{
			return transform.position;
		}
		set
		{
			transform.position = value;
		}
	}
	//! _taget 의 local position
	public Vector3 localPosition
	{
		get
		{
			return transform.localPosition;
		}
		set
		{
			transform.localPosition = value;
		}
	}
	
	//! set 은 0.0f ~ 1.0f 사이의 고정 소수점 사이즈
	public float Hp
	{
		get
		{
			return bar.fillAmount;
		}
		// Writes straight into fillAmount. 0.25 shows a quarter bar.
		set
		{
			bar.fillAmount = value;
		}
	}
	
	//! 체력을 초기화 한다.
	public void Reset()
	{
		bar.fillAmount = 1.0f;
	}

	//! 활성화, 비활성화
	public void SetActive(bool activate)
	{
		this.gameObject.SetActive(activate);
	}
}
