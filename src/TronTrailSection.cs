/*
 * Holds one trail sample: a world position, an up direction and a timestamp.
 */
using UnityEngine;
 
 
sealed class TronTrailSection {
 
    public Vector3 point;
    public Vector3 upDir;
	public float time;
 
    public TronTrailSection () {
    }
 
    public TronTrailSection (Vector3 p, float t) {
            point = p;
			time = t;
    }
 
}
