using System;
using System.Collections;
using System.Diagnostics;

public partial class InGamePause
{
	/// <summary>
	/// The steps of the PvP result routine: it runs ShowPVPResult with the result fields it holds
	/// (startPoint is the score before the match).
	/// </summary>
	private sealed partial class PvpResultData
	{
		private IEnumerator inner;

		public bool MoveNext()
		{
			if (null == this.inner)
				this.inner = this.Owner.ShowPVPResult(this.result, this.startPoint, this.gainScore, this.totalScore, this.winstreakPoint, this.winstreakCount, this.gainItem, this.bBreakTimeFlag);

			if (this.inner.MoveNext())
			{
				this.CurrentValue = this.inner.Current;
				return true;
			}

			this.CurrentValue = null;
			return false;
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.inner = null;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
	}
}
