/*
 * Component exposing the skill-to-input mappings as a hidden serialized array.
 */
using UnityEngine;

public class SkillControlMapper : MonoBehaviour {
	
	[HideInInspector]public SkillControlData[] ControlDatas;
}
