// Stand-in for the Unity engine (not the engine): see README.md.
namespace UnityEngine
{
	// Off Android there is no Java side: objects can be made, calls do nothing and answer defaults.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		internal string className;

		public void Call(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
