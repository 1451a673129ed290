/*
 * Holds ready-to-use clones of one source GameObject in a list and grows the list on demand.
 * GetAnObject takes from the front of the list, purging destroyed entries or cloning more when the
 * list is empty. ReturnAnObject parents a clone under this holder and deactivates it before adding
 * it back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool : MonoBehaviour
{
    public GameObject objectToPool;
    public List<GameObject> objectsReady = new List<GameObject>();

    public Pool(GameObject theObject)
    {
        //set the object to pool
        objectToPool = theObject;
        CreateMoreObjects(10);
    }

    public void Init(GameObject theObject)
    {
        objectToPool = theObject;
        objectsReady = new List<GameObject>();
        CreateMoreObjects(10);
    }

    public void Init(GameObject theObject, int numToMake)
    {
        objectToPool = theObject;
        objectsReady = new List<GameObject>();
        CreateMoreObjects(numToMake);
    }

    public GameObject GetAnObject()
    {
        GameObject objectReady = null;

        // Loops until it can return a live clone. A null entry at the front triggers a sweep of
        // all nulls, and an empty list clones more.
        while (objectReady == null)
        {
            if (objectsReady.Count > 0)
            {
                if (objectsReady[0] != null)
                {
                    GameObject returnObject = objectsReady[0];
                    objectsReady.RemoveAt(0);
                    return returnObject;
                }
                else
                {
                    CleanPool();
                }
            }
            else
            {
                CreateMoreObjects(1);
            }
        }

        return objectReady;
    }

    public void ReturnAnObject(GameObject theObject)
    {
        theObject.transform.SetParent(this.transform);
        if (theObject)
        {
            objectsReady.Add(theObject);
            theObject.SetActive(false);
        }
    }

    public void ReturnAnObjectLocation(GameObject theObject)
    {
        if (theObject)
        {
            objectsReady.Add(theObject);
            // Subtracting Vector3.down adds to y, so the object is moved 10000 units up and left
            // active instead of disabled.
            theObject.transform.position -= Vector3.down * 10000;
        }
    }

    private void CreateMoreObjects(int amount)
    {

        if (!objectToPool)
            return;

        // The test lets amount reach zero before the decrement, so a request of 10 makes 11 clones
        // and a request of 1 makes 2.
        while (amount >= 0)
        {
            amount--;
            GameObject cloned_object = Instantiate(objectToPool);
            // Instantiate appends (Clone) to names. Restoring the source name lets ObjectPool send
            // returns to this pool.
            cloned_object.name = objectToPool.name;
            ReturnAnObject(cloned_object);
        }
    }

    void CleanPool()
    {
        for (int i = objectsReady.Count - 1; i >= 0; i--)
        {
            if (objectsReady[i] == null)
            {
                objectsReady.RemoveAt(i);
            }
        }
    }

    public void DestroyObjectsInPool()
    {
        for (int i = objectsReady.Count - 1; i >= 0; i--)
        {
            if (objectsReady[i] != null)
                Destroy(objectsReady[i]);
        }
    }
}
