/*
 * Lazily creates one shared T on first access to Instance and returns it afterwards.
 */
using UnityEngine;

namespace Util
{
		public class Singleton<T> where T: new()
		{
				private static T _Instance;

				public static T Instance{
		get{
			if (Singleton<T>._Instance == null) {
				Singleton<T>._Instance = (default(T) != null) ? default(T) : new T ();
			}
			
			return Singleton<T>._Instance;
		}
				}
		}
}
