using UnityEngine;

public partial class Smithy : MonoBehaviour {
	// The child of a compare-stat row that holds the stat's number (SmithyCompareStat writes the
	// value there).
	private const string INDEX_SMITHY_STATUS_NUMBER = "Label (right)";
}
