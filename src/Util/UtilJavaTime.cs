/*
 * Converts millisecond timestamps counted from the Unix epoch in UTC into local DateTime values.
 */
using UnityEngine;
using System;

namespace Util
{
    public class UtilJavaTime
    {
        public UtilJavaTime()
        {
        }

        public static DateTime Convert(long javaMS)
        {
            long baseTicks;
            DateTime javaBaseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            baseTicks = javaBaseTime.Ticks;

            // Each millisecond is 10,000 ticks, so javaMS 1000 lands one second after the base
            // time, before conversion to local time.
            DateTime convDateTime = new DateTime(baseTicks + javaMS * 10000L, DateTimeKind.Utc);

            return convDateTime.ToLocalTime();
        }
    }
}
