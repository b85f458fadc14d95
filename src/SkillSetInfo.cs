/*
 * SkillSetInfo is a MonoBehaviour holding a hidden array of SkillSetInfoData. SkillSetInfoData is
 * a serializable record with its own nested Attribute and Condition enums, separate from
 * EAttribute and ECondition. It also holds eight default effect slots, eight sound groups with
 * volumes, three sets of left and right weapon-trail frame ranges, and eight begin frames. Neither
 * type has methods, so nothing here registers these prefabs with an effect pool.
 */
using UnityEngine;

public class SkillSetInfo : MonoBehaviour 
{
	[HideInInspector]
	public SkillSetInfoData[] SkillSetInfoDatas;
}

[System.Serializable]
public class SkillSetInfoData
{
	public int SkillInfoID;
	
	//완전히 별개로 분리한뒤, 기존 Skill시스템과 연결
	
	//여기는 실제 소환되는 데이터
	public enum Attribute
	{
		Normal = 0,
		Slow,
		
		/// <summary>
		/// MAX_ is a count sentinel equal to 2, one past Slow.
		/// </summary>
		MAX_
	}
	public Attribute SkillAttribute;
	public enum Condition
	{
		Normal = 0,
		KnockBack,
		KnockDown,
		BlowUp,
		Stun,
		
		/// <summary>
		/// MAX_ equals 5 and counts the real conditions from Normal through Stun.
		/// </summary>
		MAX_
	}
	public Condition SkillCondition;

	/// <summary>
	/// Unlike SkillEffectData, each effect slot here has no transform-name field, and the record
	/// has no per-element effect arrays.
	/// </summary>
	public GameObject EffDefault1;
	public Transform   EffTransDefault1;
	public bool  FixedPosition1;
	
	public GameObject EffDefault2;
	public Transform   EffTransDefault2;
	public bool  FixedPosition2;
	
	public GameObject EffDefault3;
	public Transform   EffTransDefault3;
	public bool  FixedPosition3;
	
	public GameObject EffDefault4;
	public Transform   EffTransDefault4;
	public bool  FixedPosition4;
	
	public GameObject EffDefault5;
	public Transform   EffTransDefault5;
	public bool  FixedPosition5;
	
	public GameObject EffDefault6;
	public Transform   EffTransDefault6;
	public bool  FixedPosition6;
		
	public GameObject EffDefault7;
	public Transform   EffTransDefault7;
	public bool  FixedPosition7;
	
	public GameObject EffDefault8;
	public Transform   EffTransDefault8;
	public bool  FixedPosition8;	
	
	public AudioClip[]  SndDefault1;
	public float[]      SndDefaultVol1;
	
	public AudioClip[]  SndDefault2;
	public float[]      SndDefaultVol2;
	
	public AudioClip[]  SndDefault3;
	public float[]      SndDefaultVol3;
	
	public AudioClip[]  SndDefault4;
	public float[]      SndDefaultVol4;
	
	public AudioClip[]  SndDefault5;
	public float[]      SndDefaultVol5;
	
	public AudioClip[]  SndDefault6;
	public float[]      SndDefaultVol6;
	
	public AudioClip[]  SndDefault7;
	public float[]      SndDefaultVol7;
	
	public AudioClip[] SndDefault8;
	public float[] SndDefaultVol8;
	
	/// <summary>
	/// These trail ranges are ints, while the begin frames below are floats.
	/// </summary>
	public int WeaponTrailLeftFrameBegin;
	public int WeaponTrailLeftFrameEnd;
	
	public int WeaponTrailRightFrameBegin;
	public int WeaponTrailRightFrameEnd;		

	public int WeaponTrailLeftFrameBegin2;
	public int WeaponTrailLeftFrameEnd2;
	
	public int WeaponTrailRightFrameBegin2;
	public int WeaponTrailRightFrameEnd2;		
	
	public int WeaponTrailLeftFrameBegin3;
	public int WeaponTrailLeftFrameEnd3;
	
	public int WeaponTrailRightFrameBegin3;
	public int WeaponTrailRightFrameEnd3;	
	
	//기존 Skill시스템의 연동용
	public float BeginFrame1;
	/// <summary>
	/// There is one begin frame for each of the eight numbered effect and sound groups.
	/// </summary>
	public float BeginFrame2;
	public float BeginFrame3;
	public float BeginFrame4;
	public float BeginFrame5;
	public float BeginFrame6;
	public float BeginFrame7;
	public float BeginFrame8;	
}
