/*
 * Scrolls the renderer's texture vertically each frame, at a speed read from a SpeedModifier
 * component on another object and scaled by speedPercentageModifier.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour {

	public GameObject speedModifierObj;

	public float speedPercentageModifier = 1;

	private float yOffset;
	private Material material;
	private float height;
	
	private SpeedModifier speedModifier;
	
	// Use this for initialization
	void Start () {
		material = GetComponent<Renderer>().material;
		speedModifier = speedModifierObj.GetComponent<SpeedModifier>();
		height = GetComponent<Renderer>().bounds.size.y;
	}
	
	// Update is called once per frame
	void Update () {
		// Dividing by the world height turns world units per second into texture lengths per
		// second, so one full texture repeat passes per height travelled.
		yOffset += (speedModifier.speed/height) * Time.deltaTime * speedPercentageModifier;
		material.mainTextureOffset = new Vector2(0, yOffset);
	}
}
