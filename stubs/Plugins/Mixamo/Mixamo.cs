// Stand-in for the Mixamo animation plug-in (not the plug-in): state names and weights only, no animation data; see README.md.
using System.Collections.Generic;
using UnityEngine;

namespace Mixamo
{
	public interface TransitionHandler
	{
		bool CanTransitionTo(string guard, string source, string destination);
		string[] KeyControls();
	}

	public class Transition
	{
	}

	public static class Util
	{
		// Moves a weight toward 1 (or 0) so that a full fade takes `time` seconds.
		public static float CrossFadeUp(float weight, float time)
		{
			return Mathf.Clamp01(weight + Time.deltaTime / time);
		}

		public static float CrossFadeDown(float weight, float time)
		{
			return Mathf.Clamp01(weight - Time.deltaTime / time);
		}
	}

	public class ControlWeightTable
	{
		private readonly Dictionary<string, float> weights = new Dictionary<string, float>();

		// A control never set reads 0.
		public float this[string name]
		{
			get
			{
				float w;
				return weights.TryGetValue(name, out w) ? w : 0f;
			}
			set { weights[name] = value; }
		}
	}

	public class AnimationStateMachine : MonoBehaviour
	{
		public class RootMotionResult
		{
			public Vector3 GlobalTranslation;
		}

		public readonly ControlWeightTable ControlWeights = new ControlWeightTable();

		private TransitionHandler handler;
		private string currentState = "";
		private string destinationState = "";

		public void SetTransitionHandler(TransitionHandler h)
		{
			handler = h;
		}

		// Starts a transition the handler allows; it completes at the next Update.
		public bool ChangeState(string destination)
		{
			if (destination == destinationState)
			{
				return true;
			}
			if (handler != null && !handler.CanTransitionTo("", currentState, destination))
			{
				return false;
			}
			destinationState = destination;
			return true;
		}

		public string GetCurrentState()
		{
			return currentState;
		}

		public string GetCurrentDestinationState()
		{
			return destinationState;
		}

		// No animation data: the root does not move.
		public RootMotionResult GetRootMotion()
		{
			return new RootMotionResult();
		}

		private void Update()
		{
			currentState = destinationState;
		}
	}
}
