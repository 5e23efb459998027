/*
 * Moves the object down each frame by the modifier's speed, times its slow-motion factor and this
 * multiplier, and destroys it below y -14 unless dontDestroy is set. Without an assigned modifier,
 * the object stays still.
 */
using UnityEngine;

public class MovementWithSpeedModifier : MonoBehaviour
{
    public SpeedModifier speedModifier;
    public bool dontDestroy = false;
    public float speedMultiplier = 1;

    void Update()
    {
        if (speedModifier == null)
        {
            return;
        }

        transform.position = new Vector2(
            transform.position.x,
            transform.position.y - (speedModifier.slowMotionFactor * speedModifier.speed) * speedMultiplier * Time.smoothDeltaTime
            );

        if (transform.position.y <= -14 && !dontDestroy)
        {
            Destroy(gameObject);
        }
    }
}
