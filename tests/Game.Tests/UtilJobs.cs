/*
 * Checks the math, time and coroutine helpers against values worked by hand. The curve test checks
 * a cubic Bezier's ends and middle, a three-point curve's middle and Catmull-Rom's ends, and the
 * coroutine test traces two routines, one nesting a third.
 */
using System;
using UnityEngine;
using Util;

namespace Game.Tests
{
	public class UtilJobs
	{
		[Fact]
		public void CurvesPassThroughTheirEndsAndWeighTheControlPoints()
		{
			Vector3 a = new Vector3(0, 0, 0), b = new Vector3(1, 2, 0), c = new Vector3(3, 2, 0), d = new Vector3(4, 0, 0);
			Assert.Equal(a, Bezier.Calculate(a, b, c, d, 0f));
			Assert.Equal(d, Bezier.Calculate(a, b, c, d, 1f));
			// 1/8, 3/8, 3/8, 1/8 at the middle
			Assert.Equal(new Vector3(2f, 1.5f, 0f), Bezier.Calculate(a, b, c, d, 0.5f));
			// The expected point weighs a, b and c by 1/4, 1/2, 1/4: x is 0.5 + 0.75 = 1.25 and y
			// is 1 + 0.5 = 1.5.
			Assert.True(UtilMath.IsEqualVector3(new Vector3(1.25f, 1.5f, 0f), SimpleCurve.Calculate(a, b, c, 0.5f)));
			// A Catmull-Rom segment runs from b to c, while a and d only shape it.
			Assert.True(UtilMath.IsEqualVector3(b, CatmullRom.PointOnCurve(a, b, c, d, 0f)));
			Assert.True(UtilMath.IsEqualVector3(c, CatmullRom.PointOnCurve(a, b, c, d, 1f)));
		}

		[Fact]
		public void VectorEqualityIsPerComponent()
		{
			Assert.True(UtilMath.IsEqualVector3(new Vector3(1, 2, 3), new Vector3(1, 2, 3)));
			Assert.False(UtilMath.IsEqualVector3(new Vector3(1, 2, 3), new Vector3(1, 2, 3.01f)));
		}

		[Fact]
		public void JavaMillisecondsAreUnixEpochTime()
		{
			// 1000 ms after the Unix epoch is one second past midnight, 1 January 1970, UTC.
			DateTime t = UtilJavaTime.Convert(1000L);
			Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1, DateTimeKind.Utc), t.ToUniversalTime());
		}

		[Fact]
		public void CoroutineListRunsNestedRoutinesBeforeTheirParent()
		{
			var log = new System.Collections.Generic.List<string>();
			var list = new Coroutines();
			list.Start(Outer(log));
			list.Start(Inner(log, "b"));
			while (list.Running)
				list.Update();
			// One Update per step: "outer" and "b1"; then "a1" and "b2"; then "a2", and the parent
			// resumes with "outer done" once its child ends.
			Assert.Equal(new[] { "outer", "b1", "a1", "b2", "a2", "outer done" }, log.ToArray());
		}

		static System.Collections.IEnumerator Outer(System.Collections.Generic.List<string> log)
		{
			log.Add("outer");
			yield return Inner(log, "a");
			log.Add("outer done");
		}

		static System.Collections.IEnumerator Inner(System.Collections.Generic.List<string> log, string n)
		{
			log.Add(n + "1");
			yield return null;
			log.Add(n + "2");
		}
	}
}
