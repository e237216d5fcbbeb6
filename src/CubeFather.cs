/*
 * Groups one 10-unit slice of the obstacle field and recycles it once the player has gone past.
 * Each instance adds itself to the static fathers list in Start. The first Awake while needsTimer
 * is true creates one shared 50 ms System.Timers.Timer, which starts once 400 segments have
 * registered. Each tick runs on a thread-pool thread and checks only the segment at count. When
 * that segment lies more than 20 units behind the player, its cached position jumps ahead by
 * Creator.preAddCube, and Loom applies the move and reactivates its hidden cubes on the main
 * thread.
 */
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;

public class CubeFather : MonoBehaviour
{
    public List<GameObject> dispearCubes = new List<GameObject>();
    public Vector3 position;
    public int sequence;

    public static bool needsTimer = true;

    public static List<CubeFather> fathers = new List<CubeFather>(400);

    private static int count = 0;

    public static Timer timer;

    public bool thisComponentDoIt;

    private static ElapsedEventHandler bf;
    private void Awake()
    {
        dispearCubes.Capacity = 10;
        if (needsTimer)
        {
            needsTimer = false;
            // A rebuilt field is checked again from its first father.
            count = 0;
            timer = new Timer(50);
            timer.Elapsed += (sender, e) =>
            {
                CubeFather currentFather = fathers[count];
                // Returning without advancing count keeps the same segment under check until the
                // player passes it, so segments recycle in order.
                if (currentFather.position.z > PlayerController.position.z - 20)
                {
                    return;
                }

                currentFather.position += Vector3.forward * Creator.preAddCube;
                Loom.QueueOnUpdate(() =>
                {
                    currentFather.transform.position += Vector3.forward * Creator.preAddCube;

                    for (int j = 0; j < currentFather.dispearCubes.Count; j++)
                    {
                        currentFather.dispearCubes[j].SetActive(true);
                    }
                    currentFather.dispearCubes.Clear();
                });

                count++;
                if (count >= fathers.Count)
                {
                    count = 0;
                }
            };
            timer.AutoReset = true;
        }
    }

    private void Start()
    {
        fathers.Add(this);
        position = transform.position;
        if (fathers.Count >= 400)
        {
            timer.Start();
        }
    }

    private void OnDestroy()
    {
        fathers.Remove(this);
        if (!needsTimer)
        {
            needsTimer = true;
            timer.Close();
            timer.Dispose();
        }
    }
}
