/*
 * Keeps the main light pointing below and behind the player each physics step.
 */
using UnityEngine;

public class LightController : MonoBehaviour
{
    public Transform gamePlayer;
    public Transform mainLight;

    private void FixedUpdate()
    {
        mainLight.forward = -gamePlayer.up - 3 * gamePlayer.forward;
    }
}
