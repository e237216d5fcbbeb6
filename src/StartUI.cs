/*
 * Animates the start screen each frame: turns the skybox 0.5 degrees per second, wrapped into 0 to
 * 360, and flickers the sign's alpha and each renderer's grey emission from its own Noise value,
 * scaled by 0.5 and offset by 0.7.
 */
using UnityEngine;
using UnityEngine.UI;
public class StartUI : MonoBehaviour
{
    public Text sign;
    private Noise signNoise;

    public Renderer[] renders;
    private Noise[] noises;

    public Material skyBox;

    // Use this for initialization
    void Start()
    {
        noises = new Noise[renders.Length];

        for (int i = 0; i < noises.Length; i++)
        {
            noises[i] = new Noise();
        }
        signNoise = new Noise();
        Input.gyro.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        skyBox.SetFloat("_Rotation", Mathf.Repeat(skyBox.GetFloat("_Rotation") + Time.deltaTime * 0.5f, 360));

        Color signColor = sign.color;
        signColor.a = signNoise.RandomUpdate(0.35f, Time.deltaTime) * 0.5f + 0.7f;
        sign.color = signColor;

        for (int i = 0; i < noises.Length; i++)
        {
            Color c = Color.white;
            c.r = noises[i].RandomUpdate(0.35f, Time.deltaTime) * 0.5f + 0.7f;
            c.g = c.r;
            c.b = c.g;
            // Writes the shared material, so every object using it flickers too.
            renders[i].sharedMaterial.SetColor("_EmissionColor", c);
        }
    }
}
