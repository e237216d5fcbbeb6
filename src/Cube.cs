using UnityEngine;

public class Cube : MonoBehaviour
{
    public CubeFather father;

    /// <summary>
    /// Hides the cube and lists it with its father, which reactivates it when the segment moves
    /// ahead. A cube with no father just stays hidden.
    /// </summary>
    public void DestroyTimely()
    {
        if (father != null)
            father.dispearCubes.Add(gameObject);
        gameObject.SetActive(false);
    }
}
