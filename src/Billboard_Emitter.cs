/*
 * Builds a new root object at the target's position, puts a Billboard on it, and moves the given
 * renderer under it.
 */
using UnityEngine;

public class Billboard_Emitter
{
    // 적/아군에게 사용되는 빌보드
    public delegate void RendererSetting(GameObject objRenderer);
    public static GameObject CreateBillboard(GameObject _objTarget, GameObject _objRenderer, GameObject _objCamera, RendererSetting Action = null )
    {
        // _objCamera and _objTarget are dereferenced without checks, so both must be non-null.
        var transform = _objCamera.transform.forward;
        var searchClue = transform * -1f;

        // 최상위 컨테이너
        GameObject objBilboardRoot = new GameObject();
        objBilboardRoot.transform.position = _objTarget.transform.position;
        objBilboardRoot.transform.localScale = Vector3.one;

        Billboard logicBillboard = objBilboardRoot.AddComponent<Billboard>();
        logicBillboard.objRenderer = _objRenderer;
        logicBillboard.objCamera = _objCamera;
        logicBillboard.objTarget = _objTarget;

        // 렌더러 설정
        GameObject objRendererRect = _objRenderer;
        // The passed renderer object itself is reparented, not a copy. It is scaled by 0.005, so
        // 200 local units become 1, and turned 180 degrees about the up axis.
        objRendererRect.transform.parent = objBilboardRoot.transform;
        objRendererRect.transform.localPosition = Vector3.zero;
        objRendererRect.transform.localScale = new Vector3(0.005f, 0.005f, 1f);
        objRendererRect.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);

        if (null != Action)
        {
            // Action runs last, so it can override any of these renderer settings.
            Action(objRendererRect);
        }

        return objBilboardRoot;
    }
}
