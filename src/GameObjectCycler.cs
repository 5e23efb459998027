/*
 * Each time the SpawnTimer fires, spawns a few random prefabs from its list above the screen,
 * spread across the width, as children of this object. Each one is given the shared SpeedModifier
 * so that it scrolls down. Start must fetch the scaling and speed components before the first
 * firing.
 */
using UnityEngine;

public class GameObjectCycler : MonoBehaviour
{
    public SpawnTimer cycledGameObjects;
    public GameObject gameScalingObject;
    public GameObject gameSpeedObject;
    public bool cyclingEnabled = true;
    public float maxObjectsAtOnce = 2.2f;
    private GameScaling gameScaling;
    private SpeedModifier speedModifier;
    private int lastObjectIndex = 0;

    // Use this for initialization
    void Start()
    {
        gameScaling = gameScalingObject.GetComponent<GameScaling>();
        speedModifier = gameSpeedObject.GetComponent<SpeedModifier>();
    }

    // Update is called once per frame
    void Update()
    {
        cycledGameObjects.UpdateTimer(Time.deltaTime, (SpawnTimer spawner) =>
        {
            if (!cyclingEnabled)
            {
                return;
            }
            // With the default maximum of 2.2, the ceiling gives 1, 2 or 3 objects.
            float amountOfObjects = Mathf.Ceil(UnityEngine.Random.Range(0.001f, maxObjectsAtOnce));
            for (int i = 0; i < amountOfObjects; i++)
            {
                // The width is split into equal slots and each object lands at its slot centre
                // plus up to half a slot either way; with an edge x of 5 and 2 objects, object 0
                // lands between -5 and 0.
                Vector3 spawnPosition = new Vector3(
                -gameScaling.screenEdgeVector.x + (i / amountOfObjects) * (gameScaling.screenEdgeVector.x * 2) + gameScaling.screenEdgeVector.x / amountOfObjects + UnityEngine.Random.Range(-gameScaling.screenEdgeVector.x / amountOfObjects, gameScaling.screenEdgeVector.x / amountOfObjects),
                14f + UnityEngine.Random.Range(0f, 2f),
                0f);
                int objectIndex;
                // The index is rerolled until it differs from the previous spawn, so the same
                // prefab never comes twice in a row unless the list has one entry.
                do {
                    objectIndex = UnityEngine.Random.Range(0, cycledGameObjects.spawnableObjects.Length);
                } while (objectIndex == lastObjectIndex && cycledGameObjects.spawnableObjects.Length > 1);

                lastObjectIndex = objectIndex;
                GameObject gameObject = Instantiate(
                    cycledGameObjects.spawnableObjects[objectIndex],
                    spawnPosition,
                    Quaternion.identity);
                gameObject.transform.parent = transform;
                gameObject.transform.position = spawnPosition;
                
                MovementWithSpeedModifier move = gameObject.GetComponent<MovementWithSpeedModifier>();
                if (move)
                {
                    move.speedModifier = speedModifier;
                    move.dontDestroy = false;
                }
            }
        });
    }
}
