/*
 * Reports bounds covering every child sprite, grown from a zero-size box at this position, and
 * returns the screen height in pixels as its height.
 */
using UnityEngine;

public class Row : MonoBehaviour
{
    public GameObject rowInWorld;

    void Awake(){
    }
    
    public Bounds GetBounds()
    {
        var combinedBounds = new Bounds(transform.position, Vector2.zero);
        var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        foreach (Renderer render in spriteRenderers)
            combinedBounds.Encapsulate(render.bounds);
        return combinedBounds;
    }

    public float GetHeight()
    {
        return Screen.height;
    }
}
