/*
 * Moves a bullet upward each frame and destroys it past y 10. It is also destroyed when it touches
 * a collider tagged Rock or Boss, after first playing the rock's hit animation or hurting the
 * boss.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    private float speed = 10f;
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Rock")
        {
            ObstacleDeadAnimation deadAnimation = other.gameObject.GetComponent<ObstacleDeadAnimation>();
            if(deadAnimation != null)
            {
                deadAnimation.DoBulletHitAnimation();
            }
            
            Destroy(gameObject);
        }
        else if(other.gameObject.tag == "Boss")
        {
            // The Boss component is looked up on the parent of the hit object, not on the object
            // itself.
            Boss boss = other.gameObject.transform.parent.GetComponent<Boss>();
            if(boss != null){
                boss.Hurt();
            }
            
            Destroy(gameObject);
        }
    }

    void Update()
    {
        Vector3 newPosition = transform.position;
        newPosition.y += speed * Time.deltaTime;

        transform.position = newPosition;

        if (transform.position.y > 10)
        {
            Destroy(gameObject);
        }        
    }
}
