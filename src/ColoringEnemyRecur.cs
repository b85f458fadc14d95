/*
 * Gives each skinned mesh under this object its own copy of its mesh. PrepareForFading copies the
 * vertex, bone, color, normal, tangent, UV and per-submesh triangle data of each
 * SkinnedMeshRenderer's shared mesh into a new Mesh and assigns it back. Renderers that have no
 * mesh are skipped.
 */
using UnityEngine;

public class ColoringEnemyRecur : MonoBehaviour
{
    Color vtxColor;

	// Use this for initialization
	void Start ()
    {
	}

    /// <summary>
    ///  prepare for fading out.
    ///  silimar to EnemyImpact.cs > dissolution_Initialize_Color
    /// </summary>
    public void PrepareForFading()
    {
        SkinnedMeshRenderer[] arrSkinMesh = this.transform.GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer skin in arrSkinMesh)
        {
            // 메쉬정보가 없는 녀석들을 체크해서, 스킵하도록 한다.
            if (null != skin.sharedMesh)
            {
                // The copy replaces sharedMesh, so later edits made through it affect only this
                // renderer, not other renderers that use the original asset.
                Mesh newMesh = new Mesh();
                newMesh.vertices = skin.sharedMesh.vertices.Clone() as Vector3[];
                newMesh.bindposes = skin.sharedMesh.bindposes.Clone() as Matrix4x4[];
                newMesh.boneWeights = skin.sharedMesh.boneWeights.Clone() as BoneWeight[];
                newMesh.bounds = skin.sharedMesh.bounds;
                newMesh.colors = skin.sharedMesh.colors.Clone() as Color[];
                newMesh.normals = skin.sharedMesh.normals.Clone() as Vector3[];
                newMesh.subMeshCount = skin.sharedMesh.subMeshCount;
                newMesh.tangents = skin.sharedMesh.tangents.Clone() as Vector4[];
                // Triangles are copied per submesh after subMeshCount is set, so each submesh
                // keeps its own index list.
                for (int s = 0; newMesh.subMeshCount > s; s++)
                {
                    newMesh.SetTriangles(skin.sharedMesh.GetTriangles(s), s);
                }
                newMesh.uv = skin.sharedMesh.uv.Clone() as Vector2[];
                newMesh.uv1 = skin.sharedMesh.uv1.Clone() as Vector2[];
                newMesh.uv2 = skin.sharedMesh.uv2.Clone() as Vector2[];

                skin.sharedMesh = newMesh;
            }
        }
    }
}
