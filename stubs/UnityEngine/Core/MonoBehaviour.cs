// Stand-in for the Unity engine (not the engine): see README.md.
using System.Collections;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;

		internal override void OnEnabledChanged()
		{
			Scene.EnabledChanged(this);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scene.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = value == null ? Messages.Find(GetType(), methodName) : Messages.Find(GetType(), methodName, value);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Messages.Call(this, m, value) as IEnumerator;
			return routine == null ? null : Scene.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Scene.StopCoroutines(this, c => c.root == routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Scene.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Scene.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Scene.StopCoroutines(this, c => true);
		}

		public void Invoke(string methodName, float time)
		{
			Scene.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Scene.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Scene.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Scene.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return Scene.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Scene.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
