/*
 * Drives a boss that stays parked at its start position until StartBossSequence. It then eases
 * down from y 6 to y 4 at x 0 over 0.75 seconds, and after that patrols left and right within a
 * share of the play width taken from ColumnsContainer. Hurt counts down health, and Kill raises
 * onBossKilled and spawns an explosion, then parks the boss again.
 */
using UnityEngine;
using UnityEngine.Events;

public class Boss : MonoBehaviour
{
    [SerializeField]
    private ColumnsContainer sizeReference;
    [SerializeField]
    private int health = 10;
    [SerializeField]
    private float speed = 5f;
    [SerializeField]
    private float horizontalUsagePercentage = .4f;
    [SerializeField]
    private GameObject bossExplosion;
    private bool isGoingRight;

    private float easeInDuration = .75f;
    private bool isWaiting = true;
    private bool isSpawning = true;
    private float spawnStartTime;

    private float startY = 6f;
    private float targetY = 4f;
    private Vector3 basePosition;

    public UnityEvent onBossKilled;

    public void Hurt()
    {
        health--;
        if (health < 1)
        {
            Kill();
        }
    }

    public void Kill()
    {
        // The isWaiting check makes a kill count once per sequence, so a parked boss neither
        // raises the event nor explodes again.
        if (!isWaiting)
        {
            onBossKilled.Invoke();
            Instantiate(bossExplosion, transform.position, transform.rotation, transform.parent);
            isWaiting = true;
        }
    }

    public void StartBossSequence()
    {
        isSpawning = true;
        isWaiting = false;
        spawnStartTime = Time.time;
    }

    private void Start()
    {
        basePosition = transform.position;
    }

    private void Update()
    {
        if (isWaiting)
        {
            transform.position = basePosition;
            return;
        }
        // With a width of 10 and 0.4, the direction flips when x passes -4 or 4; the check also
        // runs while spawning, when x is pinned to 0.
        if (sizeReference.gameDimensions.x * -horizontalUsagePercentage > transform.position.x)
        {                        
            isGoingRight = true;
        }
        else if (sizeReference.gameDimensions.x * horizontalUsagePercentage < transform.position.x)
        { 
            isGoingRight = false;
        }

        Vector3 newPosition = transform.position;

        if (isSpawning)
        {
            newPosition.x = 0;
            float timeSince = Time.time - spawnStartTime;
            if (timeSince > easeInDuration)
            {
                isSpawning = false;
                newPosition.y = targetY;
            }
            else
            {
                // The descent is linear: halfway through, timeSince / 0.75 is 0.5, so y is 6 + (4
                // - 6) * 0.5 = 5.
                newPosition.y = startY + (targetY - startY) * (timeSince / easeInDuration);
            }


        }
        else if (isGoingRight)
        {
            newPosition.x += speed * Time.deltaTime;
        }
        else
        {
            newPosition.x -= speed * Time.deltaTime;
        }

        
        transform.position = newPosition;
    }
}
