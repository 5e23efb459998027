/*
 * Detects mouse swipes with the left button. The press position and time are recorded. On release,
 * a swipe that is long and fast enough is sorted into right, left, up or down by its angle to the
 * axes, and every UnityEvent in the matching array is invoked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollDetect : MonoBehaviour {

    const int mMessageWidth = 200; // Display message width
    const int mMessageHeight = 64; // Display message height
    
    public UnityEvent[] swipeLeftEvents; // Swipe Left Event
    public UnityEvent[] swipeRightEvents; // Swipe Right Event
    public UnityEvent[] swipeTopEvents; // Swipe Top Event
    public UnityEvent[] swipeBottomEvents; // Swipe Botton Event

    Vector2 mXAxis = new Vector2(1.0f, 0.0f);
    Vector2 mYAxis = new Vector2(0.0f, 1.0f);
    /// <summary>
    /// A swipe must lie strictly within this many degrees of an axis. An exact 45° diagonal matches
    /// no direction and fires nothing.
    /// </summary>
    const float mAngleRange = 45.0f;
    /// <summary>
    /// The distance is in screen pixels, since it comes from Input.mousePosition.
    /// </summary>
    const float mMinSwipeDist = 20.0f;
    /// <summary>
    /// Measured in pixels per second: swipe length divided by the seconds the button was held.
    /// </summary>
    const float mMinVelocity = 20.0f;

    Vector2 mStartPosition;
    float mSwipeStartTime;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Start detecting swipe when left button down
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            mStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            mSwipeStartTime = Time.time;
        }
        // Detect swipe after left button released
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            float swipeInterval = Time.time - mSwipeStartTime;

            Vector2 endPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Vector2 swipeVector = endPos - mStartPosition;

            float velocity = swipeVector.magnitude / swipeInterval;

			// Both checks must pass. A 30-pixel drag held for 2 seconds moves at 15 px/s and is
			// ignored.
			if (velocity > mMinVelocity && swipeVector.magnitude > mMinSwipeDist)
            {
				swipeVector.Normalize();

                // Detect left and right
                float angleOfSwipe = Vector2.Dot(swipeVector, mXAxis);
                // For a drag of (30, 10), the normalized dot product with the x axis is about
                // 0.949. Its arccosine is about 18.4°, which is under 45, so this is a right
                // swipe.
                angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;

                if (angleOfSwipe < mAngleRange)
                {
                    OnSwipeRight();
                }
                else if ((180.0f - angleOfSwipe) < mAngleRange)
                {
                    // The angle to +x near 180° means the swipe points along −x.
                    OnSwipeLeft();
                }
                else
                {
                    // Detect top and bottom
                    angleOfSwipe = Vector2.Dot(swipeVector, mYAxis);
                    // This is reached only for swipes not within 45° of horizontal. For example,
                    // (0, −50) gives 180° here, and 180 − 180 = 0 < 45, so it is a bottom swipe.
                    angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;

                    if (angleOfSwipe < mAngleRange)
                    {
                        OnSwipeTop();
                    }
                    else if ((180.0f - angleOfSwipe) < mAngleRange)
                    {
                        OnSwipeBottom();
                    }
                }
            }
        }
    }

    private void InvokeEvents(UnityEvent[] events)
    {
        // Every event in the array is invoked in order. An empty array does nothing.
        for (int i = 0; i < events.Length; i ++)
        {
            events[i].Invoke();
        }
    }

    private void OnSwipeLeft()
    {
        InvokeEvents(swipeLeftEvents);
    }

    private void OnSwipeRight()
    {
        InvokeEvents(swipeRightEvents);
    }

    private void OnSwipeTop()
    {
        InvokeEvents(swipeTopEvents);
    }

    private void OnSwipeBottom()
    {
        InvokeEvents(swipeBottomEvents);
    }
}
