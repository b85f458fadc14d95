using UnityEngine;

/// <summary>
/// An enemy's floating HP gauge. HP is the share of HP left, 0 to 1.
/// </summary>
public class ActiveUIGauge : ActiveUI
{
	public UISlider gauge;

	private float hp = 1f;

	public static ActiveUIGauge Create()
	{
		GameObject obj = MakeObject(ActiveUIPool.Instance.gaugeBarPrefab, "gaugeBar");

		ActiveUIGauge gaugeUI = obj.GetComponent<ActiveUIGauge>();
		if (gaugeUI == null)
		{
			gaugeUI = obj.AddComponent<ActiveUIGauge>();
		}

		gaugeUI.gauge = obj.GetComponentInChildren<UISlider>();
		return gaugeUI;
	}

	public float HP
	{
		get { return hp; }
		set
		{
			hp = Mathf.Clamp01(value);
			if (gauge != null)
			{
				gauge.value = hp;
			}
		}
	}
}
