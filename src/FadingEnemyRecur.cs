/*
 * Makes an enemy's skinned meshes fadeable by giving each renderer its own mesh copy and
 * transparent material, then writing alpha into the vertex colors. Start collects the
 * SkinnedMeshRenderers under the object, PrepareForFading swaps in the copies, the Alpha setter
 * rewrites their vertex alpha, and OnDestroy frees the copies. PrepareForFading needs Start to
 * have run first, and it should be called before Alpha is set.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FadingEnemyRecur : MonoBehaviour
{
	List<SkinnedMeshRenderer> rendererList = null;
	List<Mesh> fadeMeshes = new List<Mesh>();
	float alpha;
	public float Alpha
	{
		set
		{
			// guard.
			if (null == rendererList)
			{
				return;
			}

			alpha = value;

			int indexes = 0;
			while (rendererList.Count > indexes)
			{
				// Every vertex color of every renderer gets the same alpha; the other channels are
				// kept.
				Color[] colors = rendererList[indexes].sharedMesh.colors.Clone() as Color[];
				for (int i = 0; colors.Length > i; i++ )
				{
					colors[i].a = alpha;
				}
				rendererList[indexes].sharedMesh.colors = colors;
				indexes++;
			}
		}

		get
		{
			return alpha;
		}
	}

	void Start()
	{
		rendererList = new List<SkinnedMeshRenderer>();

		SkinnedMeshRenderer[] recDummy = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; recDummy.Length > i; i++)
		{
			rendererList.Add(recDummy[i]);
		}
	}

	void OnDestroy()
	{
		// The copies are created here rather than loaded as assets, so they are destroyed
		// explicitly when this component is destroyed.
		for (int i = 0; fadeMeshes.Count > i; i++)
		{
			Destroy(fadeMeshes[i]);
		}
		fadeMeshes.Clear();
	}

	public void PrepareForFading()
	{
		int indexes = 0;
		while (rendererList.Count > indexes)
		{
			// Copying the mesh means later vertex color writes affect only this renderer and leave
			// the shared asset untouched.
			Mesh temp = new Mesh();
			temp.vertices = rendererList[indexes].sharedMesh.vertices.Clone() as Vector3[];
			temp.bindposes = rendererList[indexes].sharedMesh.bindposes.Clone() as Matrix4x4[];
			temp.boneWeights = rendererList[indexes].sharedMesh.boneWeights.Clone() as BoneWeight[];
			temp.bounds = rendererList[indexes].sharedMesh.bounds;
			temp.colors = rendererList[indexes].sharedMesh.colors.Clone() as Color[];
			temp.normals = rendererList[indexes].sharedMesh.normals.Clone() as Vector3[];
			temp.subMeshCount = rendererList[indexes].sharedMesh.subMeshCount;
			temp.tangents = rendererList[indexes].sharedMesh.tangents.Clone() as Vector4[];
			for (int s = 0; temp.subMeshCount > s; s++)
			{
				temp.SetTriangles(rendererList[indexes].sharedMesh.GetTriangles(s), s);
			}
			temp.uv = rendererList[indexes].sharedMesh.uv.Clone() as Vector2[];
			temp.uv1 = rendererList[indexes].sharedMesh.uv1.Clone() as Vector2[];
			temp.uv2 = rendererList[indexes].sharedMesh.uv2.Clone() as Vector2[];
			rendererList[indexes].sharedMesh = temp;
			fadeMeshes.Add(temp);

			// Reading the material property gives this renderer its own material instance, so
			// changing the shader does not touch other enemies that share it.
			rendererList[indexes].material.shader = Shader.Find("Transparent/Diffuse");

			indexes++;
		}
	}
}
