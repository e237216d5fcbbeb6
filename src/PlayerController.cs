/*
 * Moves the player forward at a speed that eases toward runSpeed and steers it sideways and up or
 * down from device tilt, clamped to the tunnel box. Static fields publish position, score and
 * death state to other classes, including the timer thread in CubeFather. Hitted, reached by
 * SendMessageUpwards from GameController, cuts the speed, and a negative speed marks death. Once
 * the speed has recovered to zero or more, the end screen is shown and this component disables
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour
{
    private Transform self_T;

    #region 速度
    public float runSpeed = 88;

    [System.NonSerialized]
    public float trueRunningSpeed = 0;

    public float turnSpeed = 50;

    #endregion

    public float zRevise;
    public static PlayerController current = null;

    public static Vector3 position;

    public static float zAxis;

    public static int currentScore;

    public static bool alreadyDie;

    private void Awake()
    {
        current = this;

        self_T = transform;

        trueRunningSpeed = 5;

        Loom.Initialize();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    private void FixedUpdate()
    {
        if (alreadyDie)
        {
            if (trueRunningSpeed >= 0)
            {
                enabled = false;
                RuntimeUI.current.restartScore.text = RuntimeUI.current.score.text;
                RuntimeUI.current.restartHighestScore.text = RuntimeUI.highestScore.ToString();
                RuntimeUI.current.SetGameEnd(false, false, true);
                RuntimeUI.current.restartCanvas.SetActive(true);
            }
        }
        if (!alreadyDie)
        {
            currentScore = (int)transform.position.z;
        }

        // With a 0.02 s step the factor is 0.0016, so the first step from 5 toward 88 adds about
        // 0.13.
        trueRunningSpeed = Mathf.Lerp(trueRunningSpeed, runSpeed, Time.deltaTime * 0.08f);
        float distance = Time.deltaTime * trueRunningSpeed;
        self_T.position += self_T.forward * distance;
        float xAxis = Mathf.Lerp(Input.acceleration.x, 0, Time.deltaTime * 5);
        self_T.position += xAxis * self_T.right * Time.deltaTime * turnSpeed;

        // zRevise shifts the neutral forward-back tilt, and the result is clamped to -0.5..0.5
        // before use.
        zAxis = Mathf.Clamp(Input.acceleration.z - zRevise, -0.5f, 0.5f);
        self_T.position += Mathf.Lerp(zAxis, 0, Time.deltaTime * 5) * self_T.up * Time.deltaTime * turnSpeed;
        // Keeps the player inside x -10..10 and y -5..5, the bounds of the walls Creator builds.
        self_T.position = new Vector3(Mathf.Clamp(self_T.position.x, -10, 10), Mathf.Clamp(self_T.position.y, -5, 5), self_T.position.z);

        position = transform.position;
    }

    public static void SetRunSpeed(float value)
    {
        current.runSpeed = value;
    }

    private void OnEnable()
    {
        Input.gyro.enabled = true;
    }

    private void OnDisable()
    {
        Input.gyro.enabled = false;
    }

    private void Hitted()
    {
        if (!alreadyDie)
        {
            // Removes min(speed + 10, 72): any speed up to 62 drops to -10, which kills, while a
            // speed of 80 drops to 8.
            trueRunningSpeed -= Mathf.Min(trueRunningSpeed + 10, 72);
            if (RuntimeUI.isVibrant)
            {
                Handheld.Vibrate();
            }
            Debug.Log("Hitted");
        }
        if (trueRunningSpeed < 0)
        {
            alreadyDie = true;
        }
    }
}
