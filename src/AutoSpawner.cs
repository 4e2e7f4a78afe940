/*
 * Spawns the car prefab under the spawn point at start, then again every five to ten seconds.
 */
using UnityEngine;

public class AutoSpawner : MonoBehaviour
{
    [SerializeField] GameObject Car;
    [SerializeField] Transform spawnpoint;
    void Start()
    {
        StartCoroutine(spawner());
    }
   System.Collections.IEnumerator spawner()
    {
        while (true)
        {
            Spawn();
            yield return new WaitForSeconds(Random.Range(5f,10f));
        }
    }
    void Spawn()
    {
        // Each copy is destroyed four seconds after it appears.
        Destroy(Instantiate(Car,spawnpoint),4f);
    }
    
}
