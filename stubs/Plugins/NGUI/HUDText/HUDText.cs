// Stand-in for the NGUI plug-in's HUD text add-on: see README.md.
using System.Collections.Generic;
using UnityEngine;

/// Floating texts: each Add puts a label under this object that rises, stays for its time,
/// fades out over a second and is removed.
public class HUDText : MonoBehaviour
{
	/// With this set the object switches itself on at Add and off at Disable.
	public bool NonActiveOnOff;

	/// The kind of text this object shows; the game keeps its own enum value here.
	public System.Enum HUDType;

	const float FadeTime = 1f;
	const float RiseSpeed = 40f;

	class Entry
	{
		public UILabel label;
		public float age;
		public float stay;
	}

	List<Entry> mList = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration)
	{
		if (NonActiveOnOff && !gameObject.activeSelf) gameObject.SetActive(true);
		GameObject go = new GameObject("HUDText " + mList.Count);
		go.layer = gameObject.layer;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		Entry e = new Entry();
		e.label = go.AddComponent<UILabel>();
		e.label.text = obj == null ? "" : obj.ToString();
		e.label.color = c;
		e.stay = stayDuration;
		mList.Add(e);
	}

	/// Removes every text at once.
	public void Disable()
	{
		foreach (Entry e in mList) if (e.label != null) Destroy(e.label.gameObject);
		mList.Clear();
		if (NonActiveOnOff) gameObject.SetActive(false);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		for (int i = mList.Count - 1; i >= 0; --i)
		{
			Entry e = mList[i];
			e.age += dt;
			if (e.label == null || e.age >= e.stay + FadeTime)
			{
				if (e.label != null) Destroy(e.label.gameObject);
				mList.RemoveAt(i);
				continue;
			}
			e.label.transform.localPosition = new Vector3(0f, e.age * RiseSpeed, 0f);
			e.label.alpha = e.age <= e.stay ? 1f : 1f - (e.age - e.stay) / FadeTime;
		}
	}
}
