// Stand-in for the MAT measurement SDK: see README.md.

namespace MATSDK
{
	public class MATItem
	{
	}

	/// <summary>Accepts the calls and measures nothing.</summary>
	public static class MATBinding
	{
		public static void Init(string advertiserId, string conversionKey)
		{
		}

		public static void SetPackageName(string packageName)
		{
		}

		public static void MeasureSession()
		{
		}
	}
}
