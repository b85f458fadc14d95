using UnityEngine;

public class InputSensor : MonoBehaviour
{
    public delegate void TouchDownHandler(Vector2 position, int fingerId = -1);

    public delegate void TouchMoveHandler(Vector2 position, int fingerId = -1);

    public delegate void TouchUpHandler(Vector2 position, int fingerId = -1);

    public delegate void TouchDragMoveHandler(Vector2 deltaPos);

    public delegate void TouchPinchMoveHandler(float delta);

    /// <summary>
    /// True from finger 0's Began until its Ended or Canceled; the pinch and drag choice after the
    /// touch loop reads these flags.
    /// </summary>
    private bool firstPointBagan;

    private bool secondPointBagan;

    private static InputSensor instance;

    /// <summary>
    /// The handlers are static, so listeners subscribe through the static events without holding a
    /// reference to the component, and they stay attached until OnDestroy clears them.
    /// </summary>
    private static TouchDownHandler touchDownHandler;

    private static TouchMoveHandler touchMoveHandler;

    private static TouchUpHandler touchUpHandler;

    private static TouchDragMoveHandler touchDragMoveHandler;


    private static TouchPinchMoveHandler touchPinchMoveHandler;

    /// <summary>
    /// These hold the current and previous-frame positions of fingers 0 and 1; the previous values
    /// are overwritten at the end of every touch-mode Update, so their differences are per-frame
    /// deltas.
    /// </summary>
    private Vector2 firstPoint = Vector2.zero;

    private Vector2 secondPoint = Vector2.zero;

    private Vector2 firstPrePoint = Vector2.zero;

    private Vector2 secondPrePoint = Vector2.zero;

    private Vector2 pinchPoint = Vector2.zero;

    private Vector2 prevMousePosition = Vector2.zero;

    private Vector2 mousePosition = Vector2.zero;

    public static event TouchDownHandler TouchDown
    {
        add
        {
            touchDownHandler += value;
        }
        remove
        {
            touchDownHandler -= value;
        }
    }

    public static event TouchMoveHandler TouchMove
    {
        add
        {
            touchMoveHandler += value;
        }
        remove
        {
            touchMoveHandler -= value;
        }
    }

    public static event TouchUpHandler TouchUp
    {
        add
        {
            touchUpHandler += value;
        }
        remove
        {
            touchUpHandler -= value;
        }
    }

    public static event TouchDragMoveHandler TouchDragMove
    {
        add
        {
            touchDragMoveHandler += value;
        }
        remove
        {
            touchDragMoveHandler -= value;
        }
    }

    public static event TouchPinchMoveHandler TouchPinchMove
    {
        add
        {
            touchPinchMoveHandler += value;
        }
        remove
        {
            touchPinchMoveHandler -= value;
        }
    }

    public static InputSensor Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Drops every subscriber and the instance reference, so listeners added before destruction
    /// must subscribe again.
    /// </summary>
    private static void DestoryInstance()
    {
        touchDownHandler = null;
        touchMoveHandler = null;
        touchUpHandler = null;
        touchDragMoveHandler = null;
        touchPinchMoveHandler = null;
        instance = null;
    }

    private void OnDestroy()
    {
        DestoryInstance();
    }

    /// <summary>
    /// Each enable makes this the current Instance and resets tracking, so a touch held across a
    /// disable cannot yield a stale pinch or drag delta.
    /// </summary>
    private void OnEnable()
    {
        instance = this;
        firstPointBagan = false;
        secondPointBagan = false;
        firstPoint = Vector2.zero;
        secondPoint = Vector2.zero;
        firstPrePoint = Vector2.zero;
        secondPrePoint = Vector2.zero;
        pinchPoint = Vector2.zero;
        prevMousePosition = Vector2.zero;
        mousePosition = Vector2.zero;
        Input.multiTouchEnabled = true;
    }

    private void Update()
    {
        if ( GlobalVar.GameMode == EGameMode.E_GM_GUILD_WAR )
            return;
        // In the editor the mouse acts as a single finger and the scroll wheel acts as pinch.
        if (Application.isEditor)
        {
            mousePosition.x = Input.mousePosition.x;
            mousePosition.y = Input.mousePosition.y;
            // Scrolling takes precedence over button handling in the same frame, and the axis is
            // scaled by 10, so a wheel value of 0.1 gives a pinch delta of 1.
            float num = Input.GetAxis("Mouse ScrollWheel");
            if (num != 0f)
            {
                if (touchPinchMoveHandler != null)
                {
                    touchPinchMoveHandler.Invoke(num * 10f);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (touchUpHandler != null)
                {
                    // The value -2 marks a mouse release, while mouse down and move rely on the
                    // delegates' default fingerId of -1.
                    touchUpHandler(mousePosition, -2);
                }
            }
            else if (Input.GetMouseButton(0))
            {
                // GetMouseButton is also true on the press frame, so that frame is split off here;
                // only it raises TouchDown and anchors prevMousePosition.
                if (Input.GetMouseButtonDown(0))
                {
                    if (touchDownHandler != null)
                    {
                        touchDownHandler(mousePosition);
                    }
                    prevMousePosition = mousePosition;
                }
                else
                {
                    if (touchMoveHandler != null)
                    {
                        touchMoveHandler(mousePosition);
                    }
                    if (touchDragMoveHandler != null)
                    {
                        // prevMousePosition advances only here, so without a drag subscriber it
                        // stays at the press point and the first drag raised later spans all
                        // movement since then. For example, a press at (10,10) followed by a move
                        // to (15,12) gives a drag of (5,2).
                        if (Vector2.zero != prevMousePosition - mousePosition)
                        {
                            touchDragMoveHandler(mousePosition - prevMousePosition);
                            prevMousePosition = mousePosition;
                        }
                    }
                }
            }
        }
        else
        {
            foreach (Touch touch in Input.touches)
            {
                // Only fingers 0 and 1 are tracked, and any id other than 0 is treated as the
                // second finger.
                if (touch.fingerId >= 2)
                    continue;
                if (touch.phase == TouchPhase.Moved)
                {
                    // Only the current point changes here; the previous point keeps last frame's
                    // value, so the post-loop delta covers this frame.
                    if (touch.fingerId == 0)
                        firstPoint = touch.position;
                    else
                        secondPoint = touch.position;
                    if (touchMoveHandler != null)
                    {
                        touchMoveHandler(touch.position, touch.fingerId);
                    }
                    continue;
                }
                if (touch.phase == TouchPhase.Began)
                {
                    if (touch.fingerId == 0)
                    {
                        firstPointBagan = true;
                        // Setting the previous point equal to the current one means a new finger
                        // contributes no movement on its first frame.
                        firstPoint = firstPrePoint = touch.position;
                    }
                    else
                    {
                        secondPointBagan = true;
                        secondPoint = secondPrePoint = touch.position;
                    }
                    if (touchDownHandler != null)
                    {
                        touchDownHandler(touch.position, touch.fingerId);
                    }
                    continue;
                }
                // Stationary and any other remaining phase fall through without an event.
                if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
                {
                    continue;
                }
                if (touch.fingerId == 0)
                    firstPointBagan = false;
                else
                    secondPointBagan = false;
                if (touchUpHandler != null)
                {
                    touchUpHandler(touch.position, touch.fingerId);
                }
            }
            // With both fingers down, pinch takes precedence over drag. The delta is the change in
            // finger distance: from 100 to 120 gives +20 as the fingers spread, and pinching them
            // together gives a negative value.
            if (firstPointBagan && secondPointBagan)
            {
                float delta = Vector2.Distance(firstPoint, secondPoint) - Vector2.Distance(firstPrePoint, secondPrePoint);
                if (delta != 0f && touchPinchMoveHandler != null)
                    touchPinchMoveHandler(delta);
            }
            else if (firstPointBagan && firstPoint != firstPrePoint && touchDragMoveHandler != null)
            {
                touchDragMoveHandler(firstPoint - firstPrePoint);
            }
            // The baselines advance every frame, even with no subscribers, so touch deltas never
            // accumulate across frames.
            firstPrePoint = firstPoint;
            secondPrePoint = secondPoint;
        }
    }
}
