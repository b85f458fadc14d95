/*
 * Moves this object across the ground plane toward playerGO each frame until it is within 0.3
 * units, with a speed that keeps rising the longer it travels.
 */
using UnityEngine;


public class ItemController : MonoBehaviour 
{
	public GameObject playerGO;
	float fStopDistance = 0.3f;
	float fMoveSpeedValue = 1;
	float fMoveSpeedIncValue = 0.05f;
	float fTime = 1;


	void Update () 
	{
		Vector3 pPosition = playerGO.transform.position;
		// Horizontal offset to the player; y is zeroed so the item only moves along x and z.
		Vector3 bPosition = pPosition - this.transform.position;
		bPosition.y = 0;

		float fPosition;
		fPosition = (pPosition - this.transform.position).magnitude;

		if (fPosition > fStopDistance)
		{
			Vector3 direction = Vector3.zero;
			float movement = fMoveSpeedValue * Time.deltaTime;
			if(bPosition.x >= 0)
			{
				// Each axis step is capped by the remaining offset so the item can't overshoot: an
				// offset of 0.01 with a 0.02 step moves only 0.01.
				direction.x += Mathf.Min(bPosition.x, bPosition.normalized.x * movement);
			}
			else
			{
				direction.x += Mathf.Max(bPosition.x, bPosition.normalized.x * movement);
			}
			if(bPosition.z >= 0)
			{
				direction.z += Mathf.Min(bPosition.z, bPosition.normalized.z * movement);
			}
			else
			{
				direction.z += Mathf.Max(bPosition.z, bPosition.normalized.z * movement);
			}

			fTime += Time.deltaTime;
			// Speed grows by 0.05 times elapsed time per 30 fps frame, scaled by frame time. At
			// 0.02 s per frame the first step gives 1 + 0.05 * 1.02 * 0.6 ≈ 1.031.
			fMoveSpeedValue += fMoveSpeedIncValue * fTime * Time.deltaTime / EnemySkillEffActor.kFrameTime;

			transform.position += direction;
		}


	}
}
