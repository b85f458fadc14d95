/*
 * Paints every vertex of the attached mesh one uniform color whenever VtxColor is set.
 */
using UnityEngine;

public class MFModifyColor : MonoBehaviour
{
	Color vtxColor;
    public Color VtxColor
    {
        get { return this.vtxColor; }
        set
        {
            MeshFilter meshf = this.GetComponent<MeshFilter>();
            // Without a MeshFilter an error is logged and the stored color stays unchanged.
            if (null == meshf)
            {
                EXPHelper.Error(StaticHolders.StringLookup.GetString2(145214));
                return;
            }
            this.vtxColor = value;
            Color[] cs = meshf.mesh.colors.Clone() as Color[];
            for (int i = 0; cs.Length > i; i++)
                cs[i] = this.vtxColor;

            // Writing the array back applies the colors; if the mesh had no vertex colors, the
            // array is empty and nothing is painted.
            meshf.mesh.colors = cs;
        }
    }
    
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
