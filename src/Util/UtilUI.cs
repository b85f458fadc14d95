/*
 * Finds, clears and configures NGUI widgets by transform path. Path lookups either descend from a
 * root with Transform.FindChild or search the scene with GameObject.Find, and return null when
 * nothing matches. GetInGameUIButtonCollider combines GetInGameUI and FindComponent to gather the
 * in-game skill and battle button colliders. The enable and disable helpers toggle every
 * BoxCollider under a button, including those on inactive children.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Ui 용 Util
/// </summary>
namespace Util
{
		public static class UtilUI
		{
				//특정 오브젝트의 특정 경로에 있는 자식 UI GameObject를 찾는다.
				public static GameObject GetUIObj(GameObject root, string name)
				{
						// name may be a slash-separated path below root, and root must not be
						// null.
						Transform child = root.transform.FindChild(name);

						if(child == null) {
								return null;
						}

						return child.gameObject;
				}

				public static void ClearList( UIGrid grid, bool reposition = true )
				{
						// The count is taken first and index 0 is destroyed on each pass, because
						// DestroyImmediate detaches the child at once and shifts the rest down.
						int cnt = grid.transform.childCount;

						for (int i = 0; i < cnt; ++i )
						{
								GameObject.DestroyImmediate( grid.transform.GetChild(0).gameObject );
						}

						if(reposition) {
								grid.Reposition();
						}
				}


						
				public static T FindComponent<T>(string path) where T : Component {
						GameObject obj = GameObject.Find(path);
						if(obj == null)
								return null;

						T component = obj.GetComponent(typeof(T)) as T;
						if(component == null)
								return null;

						return component;
				}

				public static T FindComponent<T>(GameObject root, string path) where T : Component {
						Transform trans = root.transform.FindChild(path);
						if(trans == null) {
								return null;
						}

						T component = trans.GetComponent(typeof(T)) as T;
						if(component == null)
								return null;

						return component;
				}

				
				public static string GetCharacterImageName(int code) {
						string imageName = string.Empty;
						
						// Only these three codes have an image name; any other code gives an empty
						// string.
						if(code == 1000100)
								imageName = "char_5_H_PJao";
						else if(code == 1000200)
								imageName = "char_3_H_Ani";
						else if(code == 1000300)
								imageName = "char_2_H_Ethei";
						
						return imageName;
				}

				public static GameObject GetInGameUI()
				{
						GameObject inGameUI = GameObject.Find("UI Root/InGame");
						if(inGameUI == null) {
								return null;
						}

						return inGameUI;
				}

				public static List<BoxCollider> GetInGameUIButtonCollider() 
				{
						GameObject inGameUI = UtilUI.GetInGameUI();
						if(inGameUI == null) {
								return null;
						}

						List<BoxCollider> boxColliders = new List<BoxCollider>();

						// Adds the collider found at a path under inGameUI and reports whether one
						// existed.
						System.Func<string, bool> findCollider = (path) => {
								BoxCollider boxCollider = UtilUI.FindComponent<BoxCollider>(inGameUI, path);
								if(boxCollider == null) {
										return false;
								}

								boxColliders.Add(boxCollider);

								return true;
						};

						// The eleven buttons are gathered in a fixed order, and collection stops
						// at the first missing one, returning the colliders found before it. The
						// result is null only when InGame itself is absent.
						if(!findCollider("Skill_Panel/Skill_UI/Attack_Skill_Slot_UI/Attack_Skill_1_Slot/Skill_1_NGUI_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/Attack_Skill_Slot_UI/Attack_Skill_2_Slot/Skill_2_NGUI_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/Attack_Skill_Slot_UI/Attack_Skill_3_Slot/Skill_3_NGUI_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/Attack_Skill_Slot_UI/Attack_Skill_4_Slot/Skill_4_NGUI_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/SubSkill_UI/SubSkill_1/Sub_Skill_1_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/SubSkill_UI/SubSkill_2/Sub_Skill_2_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/SubSkill_UI/SubSkill_3/Sub_Skill_3_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/SubSkill_UI/SubSkill_4/Sub_Skill_4_Button")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/SubSkill_UI/SubSkill_5/Sub_Skill_5_Button")) {
								return boxColliders;
						}
						if(!findCollider("BattleButtonPart/NGUI_SwapWeaponButton")) {
								return boxColliders;
						}
						if(!findCollider("Skill_Panel/Skill_UI/Lv_Gage/NGUI_MercenarySummonButton")) {
								return boxColliders;
						}

						return boxColliders;
				}

				public static void InitializeTransform( GameObject parent, GameObject uiObj )
				{
						uiObj.transform.parent = parent.transform;
						uiObj.transform.localPosition = Vector3.zero;
						uiObj.transform.localScale = Vector3.one;
						// Position and scale are reset in local space but rotation in world space,
						// so the object ends unrotated whatever the parent's rotation.
						uiObj.transform.rotation = Quaternion.identity;
				}

				public static void EnableButton(GameObject button)
				{
						// Passing true also reaches colliders on inactive children.
						BoxCollider[] colliders = button.GetComponentsInChildren<BoxCollider>(true);

						foreach(BoxCollider collider in colliders) {
								collider.enabled = true;
						}
				}

				public static void DisableButton(GameObject button)
				{
						BoxCollider[] colliders = button.GetComponentsInChildren<BoxCollider>(true);
						
						foreach(BoxCollider collider in colliders) {
								collider.enabled = false;
						}
				}
		}

}
