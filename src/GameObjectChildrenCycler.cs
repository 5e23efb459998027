/*
 * Each time the shared SpawnTimer fires, hides all its listed objects and shows the next
 * amountPerCycle of them, wrapping around the array. Once cycling is disabled, the next firing
 * hides everything, and Update then skips the timer until cycling is enabled again.
 */
using UnityEngine;

public class GameObjectChildrenCycler : MonoBehaviour
{
    public SpawnTimer cycledGameObjects;
    public int amountPerCycle = 1;
    public bool cyclingEnabled = true;
    
    private bool updateNeeded = true;
    private int currentIndex;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!updateNeeded && !cyclingEnabled)
        {
            return;
        }
        updateNeeded = true;
        
        cycledGameObjects.UpdateTimer(Time.deltaTime, (SpawnTimer spawner) =>
        {
            for (int i = 0; i < cycledGameObjects.spawnableObjects.Length; i++)
            {
                cycledGameObjects.spawnableObjects[i].transform.gameObject.SetActive(false);
            }
            if (!cyclingEnabled)
            {
                updateNeeded = false;
                return;
            }
            // currentIndex starts at 0 and is advanced before use, so the first firing shows
            // objects from index amountPerCycle onward.
            currentIndex += amountPerCycle;

            if (currentIndex >= cycledGameObjects.spawnableObjects.Length)
            {
                currentIndex -= cycledGameObjects.spawnableObjects.Length;
            }
            // With 4 objects, amountPerCycle 2 and a previous index of 2, the index becomes 4 and
            // wraps to 0, so objects 0 and 1 are shown.
            for (int i = currentIndex; i < currentIndex + amountPerCycle; i++)
            {
                int actualIndex = i;
                if (actualIndex >= cycledGameObjects.spawnableObjects.Length)
                {
                    actualIndex -= cycledGameObjects.spawnableObjects.Length;
                }
                cycledGameObjects.spawnableObjects[actualIndex].transform.gameObject.SetActive(true);
            }
        });
    }
}
