/*
 * Compares two Vector3 values component by component with Mathf.Approximately, returning true only
 * when x, y and z all match.
 */
using UnityEngine;


namespace Util
{
    public static class UtilMath
    {
        public static bool IsEqualVector3(Vector3 left , Vector3 right)
        {
            if (Mathf.Approximately(left.x, right.x))
            {
                if (Mathf.Approximately(left.y, right.y))
                {
                    if (Mathf.Approximately(left.z, right.z))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
