using System;
using UnityEngine;

namespace Util
{
		/// <summary>
		/// Searches and clears object trees: FindInChildren (first match under root, root
		/// included, depth first), FindGameObjectByName, DeactiveAndDestroyAllChild; and the
		/// sprite name prefix of the guild emblems.
		/// </summary>
		public static partial class ObjectFunc
		{
				/// <summary>
				/// Guild emblem sprites are named this prefix plus the emblem number.
				/// </summary>
				public const string Gerneric_EmblemName = "Emblem_";

				public static GameObject FindGameObjectByName( GameObject root, string name )
				{
						GameObject found = null;
						FindInChildren (root, (obj) => obj.name == name, ref found);
						return found;
				}

				/// <summary>
				/// Every child of parent is hidden at once and destroyed at the end of the frame.
				/// </summary>
				public static void DeactiveAndDestroyAllChild( GameObject parent )
				{
						if (parent == null) {
								return;
						}

						foreach (Transform child in parent.transform) {
								child.gameObject.SetActive (false);
								GameObject.Destroy (child.gameObject);
						}
				}

				public static bool FindInChildren( GameObject root, Func<GameObject, bool> match, ref GameObject found )
				{
						if (root == null || match == null) {
								return false;
						}

						if (match (root)) {
								found = root;
								return true;
						}

						foreach (Transform child in root.transform) {
								if (FindInChildren (child.gameObject, match, ref found)) {
										return true;
								}
						}

						return false;
				}
		}
}
