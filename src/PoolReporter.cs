/*
 * Remembers the pool and slot a clone came from, so DestroyThis can free that slot and hide the
 * object.
 */
using UnityEngine;

public class PoolReporter : MonoBehaviour
{
    public ObjectPool pool;
    public int id;

    public void SetID(int item)
    {
        id = item;
    }

    public void SetPool(ObjectPool pl)
    {
        pool = pl;
    }

    public void DestroyThis()
    {
        pool.inUse[id] = false;
        gameObject.SetActive(false);
    }
}
