/*
 * Computes one box, in root's local space, that encloses the corners of every UIWidget under first
 * and under last, inactive ones included.
 */
using UnityEngine;

public class UIMath
{
	public static Bounds CalculateRelativeWidgetBounds (Transform root, Transform first, Transform last)
	{

		// A missing transform, or a side with no widgets, gives a zero box at the origin instead
		// of a partial result.
		if( null == first || null == last ) return new Bounds(Vector3.zero, Vector3.zero);
		
		UIWidget[] firstWidgets = first.GetComponentsInChildren<UIWidget>(true);
		UIWidget[] lastWidgets = last.GetComponentsInChildren<UIWidget>(true);
		
		if( 0 >= firstWidgets.Length || 0 >= lastWidgets.Length ) return new Bounds(Vector3.zero, Vector3.zero);
		
		// Min and max start at the opposite float extremes so the first corner sets both.
		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		Matrix4x4 mtx = root.worldToLocalMatrix;
		bool val = false;
		
		Vector3 v = Vector3.zero;
		
		for( int i = 0, imax = firstWidgets.Length; i < imax; i++ )
		{
			UIWidget w = firstWidgets[i];
			Vector3[] corners = w.worldCorners;
			
			for (int j = 0; j < 4; ++j) 
			{
				v = mtx.MultiplyPoint3x4(corners[j]);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
			
			val = true;
			
		}
		
		for( int i = 0, imax = lastWidgets.Length; i < imax; i++ )
		{
			UIWidget w = lastWidgets[i];
			Vector3[] corners = w.worldCorners;
			
			for (int j = 0; j < 4; ++j) 
			{
				v = mtx.MultiplyPoint3x4(corners[j]);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
			
			val = true;			
		}
		
		if( val )
		{
			// A zero-size box at vMin expanded to vMax spans exactly the min-max range.
			Bounds b = new Bounds( vMin, Vector3.zero );
			b.Encapsulate( vMax );
			return b;
		}
	
		return new Bounds(Vector3.zero, Vector3.zero);
	}
}
