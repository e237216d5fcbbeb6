/*
 * Reacts to trigger contacts: it hides the touched cube, tells its ancestors about the hit, and
 * rolls the parent about z with a shake that decays each physics step.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    private Transform root;

    private void Awake()
    {
        root = transform.parent;
    }

    int count = 0;

    float shakeElement = 0;

    private void OnTriggerEnter(Collider c)
    {
        c.SendMessageUpwards("DestroyTimely", SendMessageOptions.DontRequireReceiver);
        if (!PlayerController.alreadyDie)
        {
            shakeElement += 8;
            count++;
        }
        SendMessageUpwards("Hitted", SendMessageOptions.DontRequireReceiver);
    }

    private void FixedUpdate()
    {

        root.localEulerAngles = new Vector3(root.eulerAngles.x, root.eulerAngles.y, Mathf.Sin(Time.time * 60) * shakeElement);

        // At a 0.02 s step each update keeps 86% of the shake, so one hit's 8 degrees falls below
        // 1 after about 14 steps.
        shakeElement = Mathf.Lerp(shakeElement, 0, Time.deltaTime * 7);
    }
}
