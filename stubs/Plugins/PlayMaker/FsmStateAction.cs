// Stand-in for the PlayMaker plug-in: see README.md.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	// An action of an FSM state; its Fsm calls the virtuals (see Fsm).
	public abstract class FsmStateAction
	{
		public bool Active;
		public bool Finished;
		internal bool awoken;

		public Fsm Fsm { get; private set; }
		public FsmState State { get; private set; }

		public GameObject Owner
		{
			get { return Fsm == null ? null : Fsm.GameObject; }
		}

		internal void Init(Fsm fsm, FsmState state)
		{
			Fsm = fsm;
			State = state;
		}

		// Ends this action's work in the state: no more OnUpdate/OnLateUpdate.
		public void Finish()
		{
			Finished = true;
		}

		public virtual void Awake() { }
		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnLateUpdate() { }
		public virtual void OnExit() { }
	}

	public static class ActionHelpers
	{
		// Picks an index at random with the chance of each index proportional to its weight;
		// -1 when the weights add up to nothing.
		public static int GetRandomWeightedIndex(FsmFloat[] weights)
		{
			float total = 0f;
			foreach (FsmFloat w in weights)
			{
				total += w == null ? 0f : w.Value;
			}
			if (total <= 0f)
				return -1;
			float roll = Random.Range(0f, total);
			for (int i = 0; i < weights.Length; i++)
			{
				float w = weights[i] == null ? 0f : weights[i].Value;
				if (w <= 0f)
					continue;
				if (roll < w)
					return i;
				roll -= w;
			}
			for (int i = weights.Length - 1; i >= 0; i--)
			{
				if (weights[i] != null && weights[i].Value > 0f)
					return i;
			}
			return -1;
		}
	}
}
