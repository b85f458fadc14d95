/*
 * Evaluates cubic Bezier curves in Bernstein form and estimates their length by summing straight
 * segments between sampled points.
 */
using UnityEngine;

namespace Util
{
	public class Bezier
	{
		public Bezier ()
		{
		}

		/// <summary>
		/// At t = 0 the result is p0, and at t = 1 it is p3. At t = 0.5 the weights are 1/8, 3/8,
		/// 3/8 and 1/8.
		/// </summary>
		public static Vector3 Calculate(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float x_square = t * t;
			float x_power_three = x_square * t;
			float i = 1 - t;
			float i_square = i * i;
			float i_power_three = i_square * i;

			Vector3 vResult = Vector3.zero;
			vResult += p0 * i_power_three;
			vResult += 3 * p1 * t * i_square;
			vResult += 3 * p2 * x_square * i;
			vResult += p3 * x_power_three;

			return vResult;
		}

        // 근사
        public static float GetLength(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, int count = 16)
        {
            float fSum = 0;
            Vector3 prev = Vector3.zero;

            // count segments use count + 1 samples, so count must be positive. The summed chord
            // length never exceeds the true arc length.
            for (int n = 0; n <= count; ++n)
            {
                float t = (float)n / (float)count;
                Vector3 pos = Util.Bezier.Calculate(p1, p2, p3, p4, t);
                if (0 == n)
                {
                    prev = pos;
                }
                else
                {
                    fSum += (prev - pos).magnitude;
                    prev = pos;
                }
            }

            return fSum;
        }
	}
}
