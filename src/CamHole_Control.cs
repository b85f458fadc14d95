/*
 * Drives a full-screen NGUI sprite whose atlas material cuts either a hole or a rectangle out of
 * an overlay. Awake keeps the singleton and backs up both atlases' shared materials. Start then
 * sizes the sprite and its collider and clones those backups. Update_Mesh_Material, called
 * directly or through the delayed coroutine, writes pos, size, alpha, width and height into the
 * clone for the current mode and assigns it to that atlas. OnDestroy puts the backed-up materials
 * back and destroys the clones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamHole_Control : MonoBehaviour
{
	public static CamHole_Control Instance;

	public Vector2 pos;

	public Vector2 size;

	public float alpha;

	public bool rect;

	public float width;

	public float height;

	public GameObject TargetCam;

	private bool ticktok_update_mat;

	public UIAtlas atlasHole;

	public UIAtlas atlasRect;

	private Material backupHoleMaterial;

	private Material backupRectMaterial;

	private UISprite sprite;

	private BoxCollider clickCollider;

	private Material holeOrRect;

	private Material holeMaterial;

	private Material rectMaterial;

	public CamHole_Control()
	{
	}

	private void Awake()
	{
		CamHole_Control.Instance = this;
		// These backups must be taken here, before any clone is assigned to the atlases. Start
		// clones them and OnDestroy restores them, so the shared atlas assets end up as they
		// began.
		this.backupHoleMaterial = this.atlasHole.spriteMaterial;
		this.backupRectMaterial = this.atlasRect.spriteMaterial;
	}

	/// <summary>
	/// Waits _delayTime seconds and then pushes the current values. It only runs when started with
	/// StartCoroutine.
	/// </summary>
	private IEnumerator CoUpdate_Mesh_Material(float _delayTime)
	{
		yield return new WaitForSeconds(_delayTime);
		this.Update_Mesh_Material();
	}

	private void OnDestroy()
	{
		this.atlasHole.spriteMaterial = this.backupHoleMaterial;
		this.atlasRect.spriteMaterial = this.backupRectMaterial;
		if (this.holeMaterial != null)
		{
			UnityEngine.Object.Destroy(this.holeMaterial);
		}
		if (this.rectMaterial != null)
		{
			UnityEngine.Object.Destroy(this.rectMaterial);
		}
	}

	public void OnEnable()
	{
		this.ticktok_update_mat = true;
	}

	private void Start()
	{
		this.sprite = base.GetComponent<UISprite>();
		if (this.sprite == null)
		{
			return;
		}
		// The sprite is twice the screen in each dimension, so 1920x1080 gives 3840x2160. The
		// collider below gets the same size so it covers the whole sprite.
		this.sprite.width = Screen.width * 2;
		this.sprite.height = Screen.height * 2;
		this.clickCollider = base.GetComponent<BoxCollider>();
		if (this.clickCollider != null)
		{
			this.clickCollider.size = new Vector3((float)Screen.width * 2f, (float)Screen.height * 2f, 1f);
		}
		// Shader values go into these clones rather than the shared atlas materials.
		// Update_MaterialValue returns early while they are null, which is the case before Start
		// or when no UISprite was found.
		this.holeMaterial = UnityEngine.Object.Instantiate(this.backupHoleMaterial) as Material;
		this.rectMaterial = UnityEngine.Object.Instantiate(this.backupRectMaterial) as Material;
	}

	private void Update()
	{
	}

	private void Update_MaterialValue()
	{
		// The rect flag picks the rectangle atlas; otherwise the hole atlas is used. Both branches
		// scale pos by the transform's localScale.
		if (this.rect)
		{
			this.sprite.atlas = this.atlasRect;
			if (this.rectMaterial == null)
			{
				return;
			}
			this.rectMaterial.shader = Shader.Find(this.rectMaterial.shader.name);
			Vector3 localScale = base.transform.localScale;
			if (this.rectMaterial.HasProperty("CameraHoleMask"))
			{
				// In rect mode only size.x goes into z, unscaled, and w is fixed at 1. The extent
				// comes from Width and Height instead: pos (10,20), scale (2,2) and width 50 give
				// a mask of (20,40,size.x,1) and a Width of 100.
				this.rectMaterial.SetVector("CameraHoleMask", new Vector4(this.pos.x * localScale.x, this.pos.y * localScale.y, this.size.x, 1f));
			}
			if (this.rectMaterial.HasProperty("Alpha"))
			{
				this.rectMaterial.SetFloat("Alpha", this.alpha);
			}
			if (this.rectMaterial.HasProperty("Width"))
			{
				this.rectMaterial.SetFloat("Width", this.width * localScale.x);
			}
			if (this.rectMaterial.HasProperty("Height"))
			{
				this.rectMaterial.SetFloat("Height", this.height * localScale.y);
			}
			// From here on, every sprite using this atlas draws with the clone until OnDestroy
			// restores the backup.
			this.atlasRect.spriteMaterial = this.rectMaterial;
		}
		else
		{
			this.sprite.atlas = this.atlasHole;
			if (this.holeMaterial == null)
			{
				return;
			}
			this.holeMaterial.shader = Shader.Find(this.holeMaterial.shader.name);
			Vector3 vector = base.transform.localScale;
			if (this.holeMaterial.HasProperty("CameraHoleMask"))
			{
				// In hole mode size is scaled as well, so size (30,40) at scale (2,2) is sent as
				// (60,80).
				this.holeMaterial.SetVector("CameraHoleMask", new Vector4(this.pos.x * vector.x, this.pos.y * vector.y, this.size.x * vector.x, this.size.y * vector.y));
			}
			if (this.holeMaterial.HasProperty("Alpha"))
			{
				this.holeMaterial.SetFloat("Alpha", this.alpha);
			}
			this.atlasHole.spriteMaterial = this.holeMaterial;
		}
	}

	public void Update_Mesh_Material()
	{
		this.Update_MaterialValue();
	}
}
