using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The iterator objects the boss's *Proc methods hand to StartCoroutine. Each one runs the
/// boss's state coroutine of the same job (IdleIterator runs IdleRoutine, RotateIterator runs
/// RotateState, ...), and SkillEffectIterator runs FireEffSyncAnim for its effect data.
/// </summary>
public partial class EnemyAIFSMBoss
{
	/// <summary>
	/// Runs the coroutine made by Create, created on the first step.
	/// </summary>
	private abstract class StateRoutineIterator : IEnumerator
	{
		private IEnumerator inner;

		public object Current { get; private set; }

		protected abstract IEnumerator Create();

		public bool MoveNext()
		{
			if (null == inner)
				inner = Create();

			if (null != inner && inner.MoveNext())
			{
				Current = inner.Current;
				return true;
			}

			Current = null;
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}

	private sealed class AnimationBlendRoutine : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return Owner.HitRoutine(); }
	}

	private sealed class DeathAnimRoutine : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return Owner.DeathIngRoutine(); }
	}

	private sealed class DissolveIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return Owner.DeadDeathingDissolveRoutine(); }
	}

	private sealed class ChaseRoutine2 : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return Owner.EscapeRoutine(); }
	}

	/// <summary>
	/// FleeingProc sets no owner; fleeing has no body and ends at once.
	/// </summary>
	private sealed class FleeingIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return null != Owner ? Owner.FleeingRoutine() : null; }
	}

	/// <summary>
	/// IdleRoutine ends once the boss has found its target; then it chases it.
	/// </summary>
	private sealed class IdleIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return Owner.IdleThenChase(); }
	}

	private IEnumerator IdleThenChase()
	{
		IEnumerator idle = IdleRoutine();
		while (idle.MoveNext())
			yield return idle.Current;
		ChangeState(FSMState.Chasing);
	}

	private sealed class MoveDestinationIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return Owner.MoveDestinationRoutine(); }
	}

	private sealed class MoveTriggerIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss Owner;
		protected override IEnumerator Create() { return Owner.MoveTriggerSearch(); }
	}

	private sealed class ApproachPlayerIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss owner;
		protected override IEnumerator Create() { return owner.ChasingState(); }
	}

	private sealed class PursuitIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss owner;
		protected override IEnumerator Create() { return owner.PursuitState(); }
	}

	private sealed class RotateIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss owner;
		protected override IEnumerator Create() { return owner.RotateState(); }
	}

	private sealed class ConditionAnimIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss owner;
		protected override IEnumerator Create() { return owner.ConditionState(); }
	}

	private sealed class SearchIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss owner;
		protected override IEnumerator Create() { return owner.SearchState(); }
	}

	private sealed class WanderIterator : StateRoutineIterator
	{
		internal EnemyAIFSMBoss owner;
		protected override IEnumerator Create() { return owner.WanderingState(); }
	}

	/// <summary>
	/// Plays one skill's effects in step with its animation (FireEffSyncAnim).
	/// </summary>
	private sealed partial class SkillEffectIterator
	{
		private IEnumerator inner;

		public bool MoveNext()
		{
			if (null == inner)
				inner = Owner.FireEffSyncAnim(null != effectData ? effectData : skillSetInfoData);

			if (inner.MoveNext())
			{
				Current = inner.Current;
				return true;
			}

			Current = null;
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
			inner = null;
		}
	}
}
