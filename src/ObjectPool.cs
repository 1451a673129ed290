/*
 * Keeps a registry of object pools, reached through the static instance, that hands out and takes
 * back reusable GameObjects. Every request is keyed by the GameObject's name: CheckOnPool builds a
 * Pool for a name it has not seen, and because clones keep their source's name, a returned clone
 * finds the pool it came from. The Get methods pull a clone and can place it, and the particle
 * variants also activate it and play its ParticleSystem. The Return methods hand clones back at
 * once or after a delay through coroutines run on this component, and ClearPool tears everything
 * down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Awake sets this on the first ObjectPool, and later copies destroy their own GameObject, so
    /// callers reach that first one.
    /// </summary>
    public static ObjectPool instance;

    /// <summary>
    /// Maps a GameObject name to its Pool, so two different prefabs with the same name share one
    /// pool.
    /// </summary>
    public Dictionary<string, Pool> pools = new Dictionary<string, Pool>();
    /// <summary>
    /// Holds the names of the holder objects made by CreatePool, so that ClearPool can find and
    /// destroy them.
    /// </summary>
    private List<string> parentGameobjectNames;

    void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("Only one manager can be initialized at a time. Self destructing!");
            Destroy(gameObject);
            return;
        }

        instance = this;
        parentGameobjectNames = new List<string>();
    }

    public void CreateNewPool(GameObject theObject, int numberToCreate)
    {
        if (!theObject)
        { return; }

        // numberToCreate only matters the first time a name is seen. Later calls with a larger
        // number add nothing.
        CheckOnPool(theObject, numberToCreate);
    }

    public GameObject GetAnObject(GameObject theObject, int numberToCreate)
    {
        if (!theObject)
        {
            Debug.Log("Obj Null");
            return null;
        }

        CheckOnPool(theObject, numberToCreate);
        // Objects returned through ReturnAnObject come back inactive, and this overload does not
        // activate them, so the caller must.
        GameObject pull_object = pools[theObject.name].GetAnObject();

        if (pull_object != null)
        {
            return pull_object;
        }

        Debug.LogError("FUCK ME " + theObject.name + " is NULL");
        return null;
    }

    public GameObject GetAnObject(GameObject theObject, int numberToCreate, Vector3 position)
    {
        if (!theObject)
        {
            Debug.Log("Obj Null");
            return null;
        }

        CheckOnPool(theObject, numberToCreate);
        GameObject pull_object = pools[theObject.name].GetAnObject();

        if (pull_object != null)
        {
            pull_object.transform.position = position;
            return pull_object;
        }

        Debug.LogError("FUCK ME " + theObject.name + " is NULL");
        return null;
    }

    public GameObject GetAnObject(GameObject theObject, int numberToCreate, Vector3 position, Quaternion rotation)
    {
        if (!theObject)
        {
            Debug.Log("Obj Null");
            return null;
        }

        CheckOnPool(theObject, numberToCreate);
        GameObject pull_object = pools[theObject.name].GetAnObject();

        if (pull_object != null)
        {
            pull_object.transform.position = position;
            pull_object.transform.rotation = rotation;
            return pull_object;
        }

        Debug.LogError("FUCK ME " + theObject.name + " is NULL");
        return null;
    }

    public GameObject GetAParticle(GameObject theObject, int numberToCreate, bool playOnPull = true)
    {
        if (!theObject)
        {
            Debug.Log("Obj Null");
            return null;
        }

        CheckOnPool(theObject, numberToCreate);
        GameObject pull_object = pools[theObject.name].GetAnObject();

        if (pull_object != null)
        {
            // The object is activated before Play so that the system runs on an active object.
            pull_object.SetActive(true);
            if (playOnPull)
            {
                if (pull_object.GetComponent<ParticleSystem>())
                { pull_object.GetComponent<ParticleSystem>().Play(); }
            }

            return pull_object;
        }

        Debug.LogError("FUCK ME " + theObject.name + " is NULL");
        return null;
    }

    public GameObject GetAParticle(GameObject theObject, int numberToCreate, Vector3 position, bool playOnPull = true)
    {
        if (!theObject)
        {
            Debug.Log("Obj Null");
            return null;
        }

        CheckOnPool(theObject, numberToCreate);
        GameObject pull_object = pools[theObject.name].GetAnObject();

        if (pull_object != null)
        {
            // The effect is placed before activation, so it starts at the requested spot rather
            // than where it was last returned.
            pull_object.transform.position = position;

            pull_object.SetActive(true);
            if (playOnPull)
            {
                if (pull_object.GetComponent<ParticleSystem>())
                { pull_object.GetComponent<ParticleSystem>().Play(); }
            }

            return pull_object;
        }

        return null;
    }

    public GameObject GetAParticle(GameObject theObject, int numberToCreate, Vector3 position, Quaternion rotation, bool playOnPull = true)
    {
        if (!theObject)
        {
            Debug.Log("Obj Null");
            return null;
        }

        CheckOnPool(theObject, numberToCreate);
        GameObject pull_object = pools[theObject.name].GetAnObject();

        if (pull_object != null)
        {
            pull_object.transform.position = position;
            pull_object.transform.rotation = rotation;

            pull_object.SetActive(true);
            if (playOnPull)
            {
                if (pull_object.GetComponent<ParticleSystem>())
                { pull_object.GetComponent<ParticleSystem>().Play(); }
            }

            return pull_object;
        }

        Debug.LogError("FUCK ME " + theObject.name + " is NULL");
        return null;
    }

    public void ReturnAnObject(GameObject theObject)
    {
        if (!theObject)
        { return; }

        // Passing 1 means an object whose name has no pool yet gets a fresh pool, with its own
        // clones, before it is added.
        CheckOnPool(theObject, 1);
        pools[theObject.name].ReturnAnObject(theObject);
    }

    public void ReturnAnObjectPosition(GameObject theObject)
    {
        if (!theObject)
        { return; }

        CheckOnPool(theObject, 1);
        // The object stays active and is moved far away instead of being disabled, as
        // Pool.ReturnAnObjectLocation does.
        pools[theObject.name].ReturnAnObjectLocation(theObject);
    }

    public void ReturnAnObject(GameObject theObject, float delay)
    {
        if (!theObject)
        { return; }

        // The coroutine runs on this component, not on the object, and the later call checks again
        // for a destroyed object.
        StartCoroutine(ReturnAnObjectOverTime(theObject, delay));
    }

    IEnumerator ReturnAnObjectOverTime(GameObject theObject, float delay)
    {
        yield return new WaitForSeconds(delay);
        ReturnAnObject(theObject);
    }

    public void ReturnAParticle(GameObject theObject)
    {
        if (!theObject)
        { return; }

        CheckOnPool(theObject, 1);
        // Stopping the system before pooling means the next GetAParticle starts the effect from
        // its beginning.
        if (theObject.GetComponent<ParticleSystem>())
        {
            theObject.GetComponent<ParticleSystem>().Stop();
        }
        pools[theObject.name].ReturnAnObject(theObject);
    }

    public void ReturnAParticle(GameObject theObject, float delay)
    {
        if (!theObject)
        { return; }

        StartCoroutine(ReturnAParticleOverTime(theObject, delay));
    }

    public void StopAndReturnAParticle(GameObject theObject, float delay)
    {
        if (!theObject)
        { return; }

        // The root and child systems are stopped now, while the return waits for delay, which
        // gives live particles time to fade before the object is disabled.
        if (theObject.GetComponent<ParticleSystem>())
        {
            theObject.GetComponent<ParticleSystem>().Stop();
        }

        foreach (ParticleSystem part in theObject.transform.GetComponentsInChildren< ParticleSystem>())
        {
            part.Stop();
        }


        StartCoroutine(ReturnAParticleOverTime(theObject, delay));
    }

    IEnumerator ReturnAParticleOverTime(GameObject theObject, float delay)
    {
        yield return new WaitForSeconds(delay);
        ReturnAParticle(theObject);
    }

    public void CreateAParticle(GameObject theObject, int numberToCreate, bool play)
    {
        if (!theObject)
        { return; }

        // This only builds the pool for the name ahead of time. Nothing is pulled or played.
        CheckOnPool(theObject, numberToCreate);

    }

    public void ClearPool()
    {
        // Only ready objects are destroyed here. Clones that were handed out and are still
        // parented under a holder go with the holder when it is destroyed below.
        foreach (KeyValuePair<string, Pool> pool in pools)
        {
            Pool thisPool = pool.Value;
            thisPool.DestroyObjectsInPool();
        }

        pools.Clear();

        foreach (string parent in parentGameobjectNames)
        {
            // GameObject.Find looks up each holder by its Pool_For_ name.
            Destroy(GameObject.Find(parent));
        }
    }

    //obj is never null
    private void CheckOnPool(GameObject obj, int numToMake)
    {
        if (!pools.ContainsKey(obj.name))
        {
            CreatePool(obj, numToMake);
        }
    }

    private void CreatePool(GameObject theObject, int numToMake)
    {
        // The holder is a child of this object and parents the pool's clones, which keeps the
        // hierarchy grouped by source name.
        GameObject newPool = new GameObject("Pool_For_" + theObject.name);
        newPool.transform.SetParent(this.transform);
        parentGameobjectNames.Add(newPool.name);

        Pool p = newPool.AddComponent<Pool>();
        p.Init(theObject, numToMake);
        // Init runs before the pool is registered, so clones are already waiting when the caller
        // looks up the name.
        pools.Add(theObject.name, p);
    }
}
