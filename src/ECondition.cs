/// <summary>
/// Abnormal conditions a hit can cause.
/// </summary>
public enum ECondition
{
	NoCondition = 0,
	Stiff,
	KnockBack,
	KnockDown,
	BlowUp,
	Stun,
	Fear,
	Move,
	/// <summary>
	/// MAX_ also stands for "no condition chosen yet".
	/// </summary>
	MAX_,
}
