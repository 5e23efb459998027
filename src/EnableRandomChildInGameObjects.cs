/*
 * Picks one child index at random, up to the largest child count among the listed objects. It then
 * activates the child at that index in each listed object and deactivates the others, so an object
 * with fewer children ends with none active.
 */
using UnityEngine;

public class EnableRandomChildInGameObjects : MonoBehaviour
{
    public GameObject[] gameObjects;

    void Start()
    {
        int longestChildCount = 0;

        Debug.Log("Hi my name is: " + gameObject.name + " and I have this as my gameObjects " + gameObjects + " and their length is " + gameObjects.Length);

        for (int i = 0; i < gameObjects.Length; i++)
        {
            Debug.Log(i + "before error");
            longestChildCount = Mathf.Max(longestChildCount, gameObjects[i].transform.childCount);
        }

        // Subtracting a tiny amount keeps the floored value below longestChildCount, so with 3
        // children the index is 0, 1 or 2.
        int chosenChildIndex = Mathf.FloorToInt(UnityEngine.Random.Range(0, longestChildCount - 0.000001f));

        for (int i = 0; i < gameObjects.Length; i++)
        {
            for (int j = 0; j < gameObjects[i].transform.childCount; j++)
            {
                if (j == chosenChildIndex)
                {
                    gameObjects[i].transform.GetChild(j).gameObject.SetActive(true);
                    continue;
                }
                gameObjects[i].transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }
}
