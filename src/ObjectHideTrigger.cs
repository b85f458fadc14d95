/*
 * Hides or shows a set of objects while something is inside the trigger. It either switches them
 * on or off at once, or fades their renderers' alpha through an iTween value tween. OnEnter and
 * OnExit run opposite transitions. smoothValue holds the current fade level, so a tween started
 * mid-fade begins where the last one stopped. In instant mode, Update reapplies the entered state
 * each frame to objects that are still active.
 */
using UnityEngine;

public class ObjectHideTrigger : UserTrigger
{
    private bool IsEnter;

    public GameObject[] objects;
    public bool isHiding = true;
    public bool isSmooth = true;
    public float smoothTime = 1.0f;
    /// <summary>
    /// Current fade level from 0 to 1. smoothFadeUpdate writes it, and the next tween starts from
    /// it.
    /// </summary>
    private float smoothValue = 1.0f;

    public Color ArrowColor = new Color(1, 1, 1, 0.7f);
    public float ArrowSize = 5f;

    public ObjectHideTrigger()
    {
    }

    void Start()
    {
        IsEnter = false;
    }

    void Update()
    {
        if(IsEnter)
        {
            if (isSmooth == false)
            {
                foreach (GameObject obj in objects)
                {
                    // Only active objects are touched, so with isHiding set this turns off again
                    // anything reactivated while the trigger is occupied.
                    if (obj.active == true)
                        obj.SetActiveRecursively(!isHiding);
                }
            }
        }
    }

    public override void OnEnter()
    {
        if (isSmooth == false)
        {
            foreach (GameObject obj in objects)
            {
                obj.SetActiveRecursively(!isHiding);
            }
        }
        else
        {
            float destValue = 0.0f;
            if (isHiding == true)
                destValue = 0.0f;
            else
                destValue = 1.0f;

            // Stopping tweens on this object first keeps an earlier fade from writing smoothValue
            // alongside the new one.
            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject,
                iTween.Hash("from", smoothValue,
                            "to", destValue,
                            "time", smoothTime,
                            "onupdate", "smoothFadeUpdate",
                            "easeType", iTween.EaseType.easeInExpo
                            ));
        }
        
        IsEnter = true;
    }

    public void smoothFadeUpdate(float value)
    {
        smoothValue = value;
        foreach (GameObject obj in objects)
        {
            foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
            {
                if (r.material.HasProperty("_Color"))
                {
                    Color c = r.material.color;
                    c.a = value;
                    r.material.color = c;
                }
                // Renderers switch off only when alpha reaches exactly 0, and any value above 0
                // turns them back on, so a half-faded object still draws.
                r.enabled = value > 0.0f;
            }
        }
    }

    public override void OnStay()
    {
    }

    public override void OnExit()
    {
        if (isSmooth == false)
        {
            foreach (GameObject obj in objects)
            {
                // Exit reverses entry: with isHiding set, objects are reactivated, otherwise they
                // are turned off.
                obj.SetActiveRecursively(isHiding);
            }
        }
        else
        {
            float destValue = 0.0f;
            if (isHiding == true)
                destValue = 1.0f;
            else
                destValue = 0.0f;

            iTween.Stop(gameObject);
            iTween.ValueTo(gameObject,
                iTween.Hash("from", smoothValue,
                            "to", destValue,
                            "time", smoothTime,
                            "onupdate", "smoothFadeUpdate",
                            "easeType", iTween.EaseType.easeOutExpo
                            ));
        }

        IsEnter = false;
    }
}
