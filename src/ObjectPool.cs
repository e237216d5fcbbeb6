/*
 * Preallocates a fixed number of inactive clones of prefab and lends them out. CloneObject
 * activates the first free slot. Returning goes through DestroyCube, which messages the object's
 * PoolReporter to clear its inUse flag and deactivate it.
 */
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;

    [System.NonSerialized]
    public GameObject[] list;

    [System.NonSerialized]
    public bool[] inUse;

    public int capacity = 100;

    private void Awake()
    {
        // Without a prefab the component removes itself and list stays null.
        if (!prefab)
        {
            Debug.LogError("The prefab is not correct!");
            Destroy(this);
            return;
        }
        // Clones need a PoolReporter to receive the SetID and SetPool messages below; SendMessage
        // without DontRequireReceiver reports an error when nothing handles it.
        if (!prefab.GetComponent<PoolReporter>())
        {
            prefab.AddComponent<PoolReporter>();
        }

        list = new GameObject[capacity];
        inUse = new bool[capacity];

        for (int j = 0; j < capacity; j++)
        {
            list[j] = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            list[j].SendMessage("SetID", j);
            list[j].SendMessage("SetPool", this);
            list[j].SetActive(false);
            inUse[j] = false;
        }
    }

    /// <summary>
    /// Linear scan from slot 0; returns null when all capacity slots are in use, without growing
    /// the pool.
    /// </summary>
    public GameObject CloneObject(Vector3 position, Vector3 eulerAngles)
    {
        for (int j = 0; j < capacity; j++)
        {
            if (!inUse[j])
            {
                list[j].transform.position = position;
                list[j].transform.eulerAngles = eulerAngles;
                list[j].SetActive(true);
                inUse[j] = true;
                return list[j];
            }
        }
        return null;
    }

    public static void DestroyCube(GameObject obj)
    {
        obj.SendMessage("DestroyThis", SendMessageOptions.DontRequireReceiver);
    }
}
