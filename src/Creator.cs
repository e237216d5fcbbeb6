/*
 * Builds a randomly scattered cube obstacle field inside a box-shaped tunnel and tears it down
 * again. BuildField splits the depth into 400 CubeFather segments of 10 units each. It
 * instantiates cubes in the interior and on the four walls, parents them to their segment and
 * records each one in transforms. Delete and ReStart destroy the recorded cubes and move the root
 * object back to the origin; ReStart also destroys every registered segment before rebuilding.
 * preAddCube equals 400 segments times 10 units, the distance CubeFather moves a segment when it
 * recycles one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Creator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever Creator woke last.
    /// </summary>
    public static Creator current;

    public GameObject cube;
    /// <summary>
    /// The inspector slider is limited to 0..0.1. At the default 0.0015, an interior cell gets a
    /// cube with a chance of 15 in 100000, and a wall cell with a chance of 75 in 100000.
    /// </summary>
    [RangeAttribute(0, 0.1f)]
    public float randomFrequency = 0.0015f;

    [Serializable]
    public class LongCube
    {
        /// <summary>
        /// Not serialized, so it starts at 0 and isOvered reads true until code sets a positive
        /// count.
        /// </summary>
        [NonSerialized]
        public int count;
        public Vector2 range = new Vector2(3, 8);

        public bool isOvered
        {
            get
            {
                return count <= 0;
            }
        }
    }

    public LongCube longCube = new LongCube();

    public enum ObstacleType
    {
        normallyCube,
        randomlyLongCube,
        orderedLongCube
    }

    /// <summary>
    /// Depth cursor shared by BuildField's loops; after a build it holds the depth just past the
    /// last row, 4000.
    /// </summary>
    private int z;
    public ObjectPool tubePool;

    /// <summary>
    /// Every cube BuildField creates, wall fillers included; Delete and ReStart destroy cubes
    /// through this list.
    /// </summary>
    private List<Transform> transforms = new List<Transform>();

    public ObstacleType obstacleType = ObstacleType.normallyCube;

    /// <summary>
    /// Total depth of the field, 400 segments of 10 units. CubeFather pushes a segment the player
    /// has passed forward by this amount, which puts it just beyond the far end.
    /// </summary>
    public static int preAddCube = 4000;

    private void Awake()
    {
        current = this;
    }

    private void BuildField()
    {
        // Segment j covers depth rows 10j to 10j+9, while its father sits at z = 10 + 10j, one row
        // past its last; segment 3 holds z 30..39 and its father is at z 40.
        for (int j = 0; j < 400; j++)
        {
            CubeFather f = new GameObject("Father " + j.ToString()).AddComponent<CubeFather>();
            f.transform.position = new Vector3(0, 0, 10 + j * 10);
            f.sequence = j;

            for (z = 10 * j; z < 10 + 10 * j; z++)
            {
                for (int x = -9; x <= 9; x++)
                {
                    for (int y = -4; y <= 4; y++)
                    {
                        // Interior cells span x -9..9 and y -4..4. The threshold is
                        // randomFrequency * 10000, so 0.0015 lets 15 of the 100000 possible draws
                        // place a cube.
                        if (UnityEngine.Random.Range(0, 100000) < randomFrequency * 10000)
                        {
                            Transform cubeTransform = ((GameObject)Instantiate(cube, new Vector3(x, y, z), Quaternion.identity)).transform;
                            transforms.Add(cubeTransform);
                            cubeTransform.GetComponent<Cube>().father = f;
                            cubeTransform.parent = f.transform;
                        }
                    }
                }
                // Ceiling row at y = 5 uses five times the interior threshold, 75 in 100000 at the
                // default.
                for (int x = -10; x <= 10; x++)
                {
                    if (UnityEngine.Random.Range(0, 100000) < randomFrequency * 50000)
                    {
                        Transform cubeTransform = ((GameObject)Instantiate(cube, new Vector3(x, 5, z), Quaternion.identity)).transform;
                        transforms.Add(cubeTransform);
                        cubeTransform.GetComponent<Cube>().father = f;
                        cubeTransform.parent = f.transform;
                    }
                }
                // Floor row at y = -5 uses the same threshold as the ceiling.
                for (int x = -10; x < 11; x++)
                {
                    if (UnityEngine.Random.Range(0, 100000) < randomFrequency * 50000)
                    {
                        Transform cubeTransform = ((GameObject)Instantiate(cube, new Vector3(x, -5, z), Quaternion.identity)).transform;
                        transforms.Add(cubeTransform);
                        cubeTransform.GetComponent<Cube>().father = f;
                        cubeTransform.parent = f.transform;
                    }
                }
                // Side walls at x = -10 and 10, covering y -4..3.
                for (int y = -4; y < 4; y++)
                {
                    if (UnityEngine.Random.Range(0, 100000) < randomFrequency * 50000)
                    {
                        Transform cubeTransform = ((GameObject)Instantiate(cube, new Vector3(-10, y, z), Quaternion.identity)).transform;
                        transforms.Add(cubeTransform);
                        cubeTransform.GetComponent<Cube>().father = f;
                        cubeTransform.parent = f.transform;
                    }
                }
                for (int y = -4; y < 4; y++)
                {
                    if (UnityEngine.Random.Range(0, 100000) < randomFrequency * 50000)
                    {
                        Transform cubeTransform = ((GameObject)Instantiate(cube, new Vector3(10, y, z), Quaternion.identity)).transform;
                        transforms.Add(cubeTransform);
                        cubeTransform.GetComponent<Cube>().father = f;
                        cubeTransform.parent = f.transform;
                    }
                }
            }
        }


        // Wall fill pass: for each ceiling lane where a ray from z = 0 along +z hits no collider,
        // 21 cubes are added at random depths. Range(0, 20 * j) widens with j, so the fillers fall
        // between z 0 and 399; for j = 0 the range is empty and Unity returns 0.
        for (int x = -10; x <= 10; x++)
        {
            if (!Physics.Raycast(new Vector3(x, 5, 0), Vector3.forward))
            {
                for (int j = 0; j <= 20; j++)
                {
                    // Fillers get no father or parent, so Cube.DestroyTimely leaves them hidden
                    // for good and segment recycling never moves them.
                    transforms.Add(((GameObject)Instantiate(cube, new Vector3(x, 5, UnityEngine.Random.Range(0, 20 * j)), Quaternion.identity)).transform);
                }
            }
        }

        for (int x = -10; x < 11; x++)
        {
            if (!Physics.Raycast(new Vector3(x, -5, 0), Vector3.forward))
            {
                for (int j = 0; j <= 20; j++)
                {
                    transforms.Add(((GameObject)Instantiate(cube, new Vector3(x, -5, UnityEngine.Random.Range(0, 20 * j)), Quaternion.identity)).transform);
                }
            }
        }

        // The side walls at x = -10 and x = 10 get the same fill for y -4..3.
        for (int y = -4; y < 4; y++)
        {
            if (!Physics.Raycast(new Vector3(-10, y, 0), Vector3.forward))
            {
                for (int j = 0; j <= 20; j++)
                {
                    transforms.Add(((GameObject)Instantiate(cube, new Vector3(-10, y, UnityEngine.Random.Range(0, 20 * j)), Quaternion.identity)).transform);
                }
            }
        }

        for (int y = -4; y < 4; y++)
        {
            if (!Physics.Raycast(new Vector3(10, y, 0), Vector3.forward))
            {
                for (int j = 0; j <= 20; j++)
                {
                    transforms.Add(((GameObject)Instantiate(cube, new Vector3(10, y, UnityEngine.Random.Range(0, 20 * j)), Quaternion.identity)).transform);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the recorded cubes but leaves the CubeFather segments and the static fathers list
    /// in place.
    /// </summary>
    public void Delete()
    {
        for (int i = 0; i < transforms.Count; i++)
        {
            Destroy(transforms[i].gameObject);
        }
        transforms.Clear();
        // Moves the topmost ancestor of this object back to the world origin.
        transform.root.position = Vector3.zero;
    }

    /// <summary>
    /// Same clean-up as Delete, followed by a full regeneration. The fathers of the last run are
    /// destroyed at once, so their timer and list entries are gone before the new ones register.
    /// </summary>
    public void ReStart()
    {
        for (int i = 0; i < transforms.Count; i++)
        {
            Destroy(transforms[i].gameObject);
        }
        transforms.Clear();
        // Walks backwards because DestroyImmediate runs each father's OnDestroy at once, which
        // removes it from fathers and shifts later entries down.
        for (int i = CubeFather.fathers.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(CubeFather.fathers[i].gameObject);
        }
        transform.root.position = Vector3.zero;
        BuildField();
    }
}
