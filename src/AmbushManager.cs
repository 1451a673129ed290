using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns ambushes of zombies at the spawn points, or at a given place.
/// </summary>
public class AmbushManager : MonoBehaviour
{
    public static AmbushManager instance;

    public List<GameObject> zombies = new List<GameObject>();
    public List<Transform> spawnPoints = new List<Transform>();

    public void Awake()
    {
        instance = this;
    }

    public void ForceAmbush(AmbushInfo info)
    {
        for (int i = 0; i < info.numberOfZombies; i++)
        {
            Transform point = spawnPoints[i % spawnPoints.Count];
            Spawn(point.position + new Vector3(info.ambushStartPoint, 0, 0));
        }
    }

    // The zombies start at the given place, one unit apart.
    public void ForceAmbushAtLocation(AmbushInfo info, Vector3 position)
    {
        for (int i = 0; i < info.numberOfZombies; i++)
            Spawn(position + new Vector3(i, 0, 0));
    }

    void Spawn(Vector3 position)
    {
        GameObject zombie = Instantiate(zombies[Random.Range(0, zombies.Count)], position, Quaternion.identity);
        DestructableAICharacter ai = zombie.GetComponent<DestructableAICharacter>();
        if (ai)
            ai.startActive = true;
    }
}
