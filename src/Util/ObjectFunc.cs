/*
 * Looks up, creates and parents GameObjects and their components, and loads character-specific UI
 * atlases from Resources. Lookups either search the whole scene with GameObject.Find or walk a
 * transform path relative to a starting object. Most of them return null on an empty string or a
 * missing step. The three parenting creators all build on CreateGameObject, which loads a prefab,
 * instantiates it and renames it to the prefab's name. They differ only in which transform values
 * they keep after attaching the object to the parent. The atlas loaders pick a folder from a
 * character index of 1, 2 or 3.
 */
using UnityEngine;


namespace Util
{
		public static partial class ObjectFunc
		{
				/// <summary>
				/// GameObject.Find only returns active objects, so an inactive target yields null
				/// just as a missing one does.
				/// </summary>
				public static T GetComponentInGameObject<T>( string path ) where T : Component
				{
						if (string.IsNullOrEmpty (path)) {
								return null;
						}

						GameObject __obj = GameObject.Find (path);
						if (__obj == null) {
								return null;
						}

						return __obj.GetComponent<T> ();
				}

				/// <summary>
				/// Reuses the object at path when one exists and otherwise instantiates the prefab
				/// at prefabpath. The instance is renamed to the prefab's name and sits at the
				/// scene root, so a later call finds it again only when path matches that name.
				/// </summary>
				public static T GetComponentInCreateGameObject<T>(string path, string prefabpath) where T : Component
				{
						if (string.IsNullOrEmpty (path)) {
								return null;
						}
						if (string.IsNullOrEmpty (prefabpath)) {
								return null;
						}
						
						GameObject __obj = GameObject.Find (path);
						if (__obj == null) {
								Object __prefab = Resources.Load (prefabpath);
								if (__prefab == null) {
										return null;
								}

								__obj = (GameObject)GameObject.Instantiate( __prefab );
								if (__obj == null) {
										return null;
								}

								__obj.name = __prefab.name;
						}

						return __obj.GetComponent<T> ();
				}

				public static T GetComponentInGameObject<T>( GameObject obj ) where T : Component
				{
						if (obj == null) {
								return null;
						}

						return obj.GetComponent<T> ();
				}

				/// <summary>
				/// Climbs the parents recursively until some object carries T, and returns null
				/// once the root has been checked without a match. obj must not be null.
				/// </summary>
				public static T GetComponentInParentGameObject<T>( GameObject obj ) where T : Component
				{
						T __component = obj.GetComponent<T> ();
						if (__component != null) {
								return __component;
						}

						Transform __trans = obj.transform.parent;
						if (__trans == null) {
								return null;
						}

						return GetComponentInParentGameObject<T> (__trans.gameObject);
				}

				public static T GetComponentInGameObject<T>( this GameObject obj, string path ) where T : Component
				{
						if (obj == null) {
								return null;
						}

						if (string.IsNullOrEmpty (path)) {
								return null;
						}
						
						// The walk is delegated, so the relative syntax below, including stepping
						// up with doubled slashes, works here too.
						GameObject __path_obj = GetGameObjectInGameObject (obj, path);
						if (__path_obj == null) {
								return null;
						}

						return __path_obj.GetComponent<T>();
				}

				public static GameObject GetGameObjectInGameObject( string path )
				{
						if (string.IsNullOrEmpty (path)) {
								return null;
						}

						GameObject __obj = GameObject.Find (path);
						return __obj;
				}

				public static GameObject GetGameObjectInGameObject( GameObject obj, string path )
				{
						if (obj == null) {
								return null;
						}

						if (string.IsNullOrEmpty (path)) {
								return null;
						}
						
						// Segments are walked in order from obj. A named segment steps into that
						// direct child, while empty segments toggle a flag, and every second empty
						// segment in a row steps to the parent. For example, "//Child" splits into
						// "", "", "Child": the first empty sets the flag, the second moves to the
						// parent and clears it, then Child is found under the parent. "A//B"
						// therefore behaves like "A/B", while "A///B" returns to obj before
						// finding B.
						string[] __path_list = path.Split( '/' );
						bool __prev_empty = false;
						GameObject __next_obj = obj;
						
						foreach(string __path in __path_list) {
								if(string.IsNullOrEmpty(__path)) {
										if(__prev_empty) {
												Transform __parent_trans = __next_obj.transform.parent;
												if(__parent_trans == null) {
														return null;
												}

												__next_obj = __parent_trans.gameObject;
												if(__next_obj == null) {
														return null;
												}
										}

										__prev_empty = !__prev_empty;
								}
								else {
										Transform __child_trans = __next_obj.transform.FindChild(__path);
										if(__child_trans == null) {
												return null;
										}

										__next_obj = __child_trans.gameObject;
										if(__next_obj == null) {
												return null;
										}

										__prev_empty = false;
								}
						}

						return __next_obj;
				}

				public static GameObject CreateGameObject( string prefabpath )
				{
						if (string.IsNullOrEmpty (prefabpath)) {
								return null;
						}

						Object __prefab = null;

						// The one name movieErrCase00 is loaded through UIManager's CRMPopup;
						// every other name is a Resources path.
						if( !prefabpath.Equals("movieErrCase00") )
						{
							__prefab = Resources.Load(prefabpath);
						}
						else
						{
							__prefab = UIManager.Instance.CRMPopup.Load();
						}

						if (__prefab == null) {
								return null;
						}

						GameObject __obj = (GameObject)GameObject.Instantiate( __prefab );
						if (__obj == null) {
								return null;
						}
						
						__obj.name = __prefab.name;
						return __obj;
				}

				public static GameObject CreateGameObject( string prefabpath, GameObject parent )
				{
						GameObject __obj = CreateGameObject (prefabpath);
						if (__obj == null) {
								return null;
						}
						// World position and rotation plus local scale are captured before
						// reparenting and written back after, so the object keeps its instantiated
						// world placement under parent. parent must not be null.
						Vector3 __position = __obj.transform.position;
						Quaternion __rotation = __obj.transform.rotation;
						Vector3 __scale = __obj.transform.localScale;

						__obj.transform.parent = parent.transform;
						__obj.transform.position = __position;
						__obj.transform.rotation = __rotation;
						__obj.transform.localScale = __scale;
						return __obj;
				}

				public static GameObject CreateGameObjectLocal( string prefabpath, GameObject parent )
				{
						GameObject __obj = CreateGameObject (prefabpath);
						if (__obj == null) {
								return null;
						}
						
						// Local values are captured instead here, so the prefab root's offset,
						// rotation and scale are reapplied relative to parent.
						Vector3 __position = __obj.transform.localPosition;
						Quaternion __rotation = __obj.transform.localRotation;
						Vector3 __scale = __obj.transform.localScale;
						
						__obj.transform.parent = parent.transform;
						__obj.transform.localPosition = __position;
						__obj.transform.localRotation = __rotation;
						__obj.transform.localScale = __scale;
						return __obj;
				}

				public static GameObject CreateGameObjectZero(string prefabpath, GameObject parent )
				{
					GameObject __obj = CreateGameObject(prefabpath);
					if(__obj == null) {
						return null;
					}

					// Snaps to the parent's origin at unit local scale, and rotation is left as
					// reparenting produced it.
					__obj.transform.parent = parent.transform;
					__obj.transform.localPosition = Vector3.zero;
					__obj.transform.localScale = Vector3.one;
					return __obj;
				}

		public static UIAtlas GetWeaponAtlas(byte _onlyCharIdx)
		{
			// Index 1, 2 and 3 select the Warrior, Hunter and Priest atlases; any other value
			// returns null without loading.
			if(	_onlyCharIdx == 1 )
				return Resources.Load("UI/Common/WeaponAtlas/WeaponAtlas_Warrior", typeof(UIAtlas)) as UIAtlas;
			else if( _onlyCharIdx == 2 )
				return Resources.Load("UI/Common/WeaponAtlas/WeaponAtlas_Hunter", typeof(UIAtlas)) as UIAtlas;
			else if( _onlyCharIdx == 3 )
				return Resources.Load("UI/Common/WeaponAtlas/WeaponAtlas_Priest", typeof(UIAtlas)) as UIAtlas;
			else
				return null;
		}

		public static UIAtlas GetArmorAtlas(int _ItemCode, byte _onlyCharIdx)
		{
			if(_onlyCharIdx == 1 )
			{
				// The armor record for _ItemCode picks the body-part suffix. For example, index 2
				// with Category1 2 loads UI/Common/ArmorImage/Hunter_Body.
				ArmorData_TorraLor _Data = DataManager.Instance.GetArmorData_Code(_ItemCode);
				return Resources.Load(string.Format("UI/Common/ArmorImage/Warrior_{0}", GetArmorType(_Data)), typeof(UIAtlas)) as UIAtlas;
			}
			if(_onlyCharIdx == 2 )
			{
				ArmorData_TorraLor _Data = DataManager.Instance.GetArmorData_Code(_ItemCode);
				return Resources.Load(string.Format("UI/Common/ArmorImage/Hunter_{0}", GetArmorType(_Data)), typeof(UIAtlas)) as UIAtlas;
			}
			if(_onlyCharIdx == 3 )
			{
				ArmorData_TorraLor _Data = DataManager.Instance.GetArmorData_Code(_ItemCode);
				return Resources.Load(string.Format("UI/Common/ArmorImage/Priest_{0}", GetArmorType(_Data)), typeof(UIAtlas)) as UIAtlas;
			}

			return null;
		}

		public static string GetArmorType(ArmorData_TorraLor data)
		{
			string type = null;
			// Category1 maps 0 to Head, 1 to Arm, 2 to Body and 3 to Leg. Other values leave type
			// null, which string.Format in GetArmorAtlas renders as an empty suffix.
			if (data.Category1 == 0 ) type = "Head"; else if(data.Category1 == 2 ) type = "Body";
			else if(data.Category1 == 1 ) type = "Arm"; else if(data.Category1 == 3 ) type = "Leg";
			return type;
		}

		public static UIAtlas GetFaceAtlas(int iCharIdx)
		{
			// Uses the same index-to-class mapping as GetWeaponAtlas, for face atlases.
			if(	iCharIdx == 1 )
				return Resources.Load("UI/Common/FaceAtlas/FaceAtlas_Warrior", typeof(UIAtlas)) as UIAtlas;
			else if( iCharIdx == 2 )
				return Resources.Load("UI/Common/FaceAtlas/FaceAtlas_Hunter", typeof(UIAtlas)) as UIAtlas;
			else if( iCharIdx == 3 )
				return Resources.Load("UI/Common/FaceAtlas/FaceAtlas_Priest", typeof(UIAtlas)) as UIAtlas;
			else
				return null;
		}
	}
}
