/*
 * Each time the object is enabled, its mesh gets a material picked at random from materials.
 */
using UnityEngine;

public class ColorSwitch : MonoBehaviour
{
    public Material[] materials;

    private void OnEnable()
    {
        GetComponent<MeshRenderer>().sharedMaterial = materials[Random.Range(0, materials.Length)];
    }
}
