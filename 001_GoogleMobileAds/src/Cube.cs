using UnityEngine;

public class Cube : MonoBehaviour
{
    public CubeFather father;

    /// <summary>
    /// Hides the cube and lists it with its father, which reactivates it when the segment moves
    /// ahead. father must be set.
    /// </summary>
    public void DestroyTimely()
    {
        father.dispearCubes.Add(gameObject);
        gameObject.SetActive(false);
    }
}
