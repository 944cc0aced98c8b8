/*
 * Reuses button instances. GetObject pops a deactivated instance from a stack, or instantiates
 * buttonPrefab and tags it with a PooledObject that points back at this pool. ReturnObject
 * deactivates an instance and parks it under the pool. Only instances whose PooledObject names
 * this pool are kept, and anything else is destroyed with a warning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleObjectPool : MonoBehaviour {

    public GameObject buttonPrefab; // gör koppling till prehabben för knappen med EventTrigger komponenten

    private Stack<GameObject> inactiveInstances = new Stack<GameObject>();

    public GameObject GetObject()  //skapar ny eventTrigger genom GetObject ، och Retun object för att spara prehabben
    {
        GameObject spawnedButton;

        if (inactiveInstances.Count > 0)
        {
            spawnedButton = inactiveInstances.Pop();
        }
        else
        {
            spawnedButton = Instantiate(buttonPrefab);

            PooledObject pooledObject = spawnedButton.AddComponent<PooledObject>();
            pooledObject.pool = this;
        }
        // Every instance handed out is detached and activated, so the caller must reparent it, as
        // ShopScrollList does.
        spawnedButton.transform.SetParent(null,false);
        spawnedButton.SetActive(true);
        return spawnedButton;

    }

    public void ReturnObject(GameObject toReturn)
    {
        PooledObject pooledObject = toReturn.GetComponent<PooledObject>();

        // The pool check stops an instance from entering a stack it was not created for.
        if (pooledObject != null && pooledObject.pool == this)
        {
            toReturn.transform.SetParent(transform, false);
            toReturn.SetActive(false);
            inactiveInstances.Push(toReturn);
        }
        else
        {
            Debug.LogWarning(toReturn.name + " was returned to a pool it wasn't spawned from! Destroying.");
            Destroy(toReturn);
        }
    }
}
