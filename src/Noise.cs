using UnityEngine;

public class Noise
{
    private Vector2 seed;

    /// <summary>
    /// 初始化
    /// </summary>
    public Noise()
    {
        seed = new Vector2(Random.value, Random.value);
    }

    /// <summary>
    /// 更新噪声并返回Perlin噪声
    /// </summary>
    /// <param name="speed">噪声速度</param>
    /// <param name="deltaTime">Time.deltaTime</param>
    public float RandomUpdate(float speed, float deltaTime)
    {
        this.seed += Vector2.one * speed * deltaTime;
        // PerlinNoise returns roughly 0..1, and this maps it to roughly -1..1. The seed moves
        // diagonally by speed×deltaTime.
        return Mathf.PerlinNoise(seed.x, seed.y) * 2 - 1;
    }
}
