/*
 * Evaluates a quadratic Bezier curve from p0 to p2, pulled toward p1.
 */
using UnityEngine;

namespace Util
{
    public class SimpleCurve
    {
        public SimpleCurve()
        {
        }

        /// <summary>
        /// At t = 0.5 the weights are 0.25, 0.5 and 0.25.
        /// </summary>
        public static Vector3 Calculate(Vector3 p0, Vector3 p1, Vector3 p2, float t)
        {
            float x_square = t * t;
            float i = 1 - t;
            float i_square = i * i;

            Vector3 vResult = Vector3.zero;
            vResult += p0 * i_square;
            vResult += 2 * p1 * i * t;
            vResult += p2 * x_square;

            return vResult;
        }
    }
}
