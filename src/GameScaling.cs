/*
 * On Awake, scales this object so the reference mesh's width fills the camera's visible width. It
 * records the top-right world corner, plus the visible width and height in this object's unscaled
 * units.
 */
using UnityEngine;

public class GameScaling : MonoBehaviour
{
    
    public GameObject fullWidthReference;

    [HideInInspector]
    public float scale;

    [HideInInspector]
    public float unScaledWidth;

    [HideInInspector]
    public float unScaledHeight;

    [HideInInspector]
    public Vector2 screenEdgeVector;

    void Awake()
    {
        Vector2 viewportTop = new Vector2(1f, 1f);//top right corner of viewport coordinates
        screenEdgeVector = Camera.main.ViewportToWorldPoint(viewportTop);//screen edge word coordinates

        unScaledWidth = screenEdgeVector.x * 2;

        scale = unScaledWidth / fullWidthReference.GetComponent<MeshCollider>().bounds.size.x;

        transform.localScale = new Vector3(scale, scale, 1);

        // For example, a view 10 wide and a reference 5 wide give a scale of 2 and an unscaled
        // width of 5.
        unScaledWidth = unScaledWidth / scale;
        unScaledHeight = screenEdgeVector.y * 2 / scale;
    }
}
