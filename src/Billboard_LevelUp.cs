/*
 * DestroyBillboard runs the assigned DestoryAction callback, and does nothing when none is set.
 */
using UnityEngine;

public class Billboard_LevelUp : MonoBehaviour {

    public delegate void DstroyEvent();
    public DstroyEvent DestoryAction;

    public void DestroyBillboard () {
        if (null != DestoryAction)
            DestoryAction();

	}
}
