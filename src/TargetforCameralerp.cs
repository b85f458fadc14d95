/*
 * Makes this object the camera target of the player's movement controller while the main camera is
 * near the stored start position. When the camera moves away, it puts the object back and restores
 * the player as target. A flag makes each switch happen once per crossing.
 */
using UnityEngine;

public class TargetforCameralerp : MonoBehaviour 
{
	public float targetMinDistance;
	public float targetMaxDistance;

	Vector3 originPos;
	bool onStart;
	PlayerMoveController pmc;

	void Start () 
	{
		originPos = transform.position;
	}

	void Update () 
	{
		if(pmc == null)
		{
			// The controller is searched for every frame until one is found.
			pmc = GameObject.FindObjectOfType(typeof(PlayerMoveController)) as PlayerMoveController;
		}
		else
		{
			// Example: with min 2 and max 10, the target applies while the distance is at most 12.
			if((originPos - Camera.main.transform.position).magnitude - targetMinDistance <= targetMaxDistance)
			{
				if(!onStart)
				{
					onStart = true;
					pmc.targetTrans = transform;
					pmc.targetMaxDistance = targetMaxDistance;
					pmc.targetMinDistance = targetMinDistance;
				}
			}
			else
			{
				if(onStart)
				{
					onStart = false;
					transform.position = originPos;
					pmc.targetTrans = Program.m_Player.transform;
				}
			}
		}
	}
}
