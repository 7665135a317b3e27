/*
 * While Snake.gameActive holds and the shared numSpawned is zero, places one food at a random spot
 * on one of six planes and raises the count, blocking more spawns.
 */
using UnityEngine;

public class SpawnFood : MonoBehaviour {

    public GameObject foodPrefab;

    public static int numSpawned;

    void Update () {
        if (Snake.gameActive == true && numSpawned == 0)
        {
            // The upper bound is exclusive, so a and b run from -10 to 9.
            int a = Random.Range(-10, 10);
            int b = Random.Range(-10, 10);
            Vector3[] faces = {
                new Vector3(a, 10f, b),
                new Vector3(a, -11f, b),
                new Vector3(a, b, -11f),
                new Vector3(a, b, 10f),
                new Vector3(-11f, a, b),
                new Vector3(10f, a, b)
            };
            Instantiate(foodPrefab, faces[Random.Range(0, 6)], Quaternion.identity);
            numSpawned++;
        }
    }
}
