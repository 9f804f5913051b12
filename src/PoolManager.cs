using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance;

    public List<GameObject> pooledObjects = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    // Hands out a free (inactive) pooled object of that name: the index-th free one, or the first for -1.
    public GameObject GetPooledObj(string objName, int index)
    {
        List<GameObject> free = pooledObjects.FindAll(obj => obj.name == objName && !obj.activeSelf);
        return free[index < 0 ? 0 : index];
    }
}
