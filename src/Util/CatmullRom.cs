/*
 * Evaluates a uniform Catmull-Rom spline segment between p1 and p2, with p0 and p3 shaping the
 * tangents.
 */
using UnityEngine;

namespace Util
{
    public class CatmullRom
    {
        public static Vector3 PointOnCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            Vector3 vResult = new Vector3();

            // At t = 0 the weights are 0, 1, 0, 0, giving p1; at t = 1 they are 0, 0, 1, 0, giving
            // p2.
            float c0 = (((-t + 2) * t) - 1) * t * 0.5f;
            float c1 = (((3 * t) - 5) * t * t + 2) * 0.5f;
            float c2 = (((-3 * t) + 4) * t + 1) * t * 0.5f;
            float c3 = ((t - 1) * t * t) * 0.5f;

            vResult.x = p0.x * c0 + p1.x * c1 + p2.x * c2 + p3.x * c3;
            vResult.y = p0.y * c0 + p1.y * c1 + p2.y * c2 + p3.y * c3;
            vResult.z = p0.z * c0 + p1.z * c1 + p2.z * c2 + p3.z * c3;

            return vResult;
        }
    }
}
