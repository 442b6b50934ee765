/*
 * Periodically spawns the agent prefab at a random child of this object, gives it a random yaw,
 * and parents it under this object. Start collects the children and then launches a coroutine that
 * keeps checking the clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AgentSpawner : MonoBehaviour
{
    private List<Transform> spawnPoints = new List<Transform>();
    public GameObject agentPrefab;
    public float spawnInterval = 5.0f;
    public float destroyDelay = 10.0f;
    private float timeAtLastSpawn;

    // Use this for initialization
    void Start()
    {
        // Spawn points are captured only here, so agents later parented under this object never
        // join the list.
        foreach (Transform child in transform)
        {
            spawnPoints.Add(child);
        }

        timeAtLastSpawn = Time.time;

        //starts the spawning
        if (spawnPoints.Count > 0)
            StartCoroutine("SpawnNewAgents");
    }

    IEnumerator SpawnNewAgents()
    {
        while (true)
        {
            if (Time.time - timeAtLastSpawn > spawnInterval)
            {
                // Random.Range with int bounds excludes the maximum, so every index from 0 to
                // Count-1 can be picked.
                Transform spawn = spawnPoints[Random.Range(0, spawnPoints.Count)];
                if (spawn)
                {
                    Quaternion spawnRotation = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up);

                    GameObject go = Instantiate(agentPrefab, spawn.position, spawnRotation);
                    go.transform.parent = transform;
                    timeAtLastSpawn = Time.time;
                }


            }

            // The interval is only checked after these one-second waits, so a spawn can trail
            // spawnInterval by up to about a second.
            yield return new WaitForSeconds(1.0f);

        }
    }



}
