/*
 * Serializable effect settings for one combo step: an attribute, a condition and three sets of
 * start and end frames for the left and right weapon trails. The CreateEffectPool called on it is
 * not declared here, so it comes from SkillEffectData.
 */
using UnityEngine;

[System.Serializable]
public class PlayerComboEffectSetData : SkillEffectData {	
	
		public EAttribute SkillAttribute;
		public ECondition SkillCondition;
	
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
}
