// Stands in for the FastBloom image effect: a camera component holding its settings; it draws nothing.
using UnityEngine;

public class FastBloom : MonoBehaviour
{
    public enum Resolution { Low = 0, High = 1 }

    public float threshhold = 0.25f;
    public float intensity = 0.75f;
    public float blurSize = 1.0f;
    public Resolution resolution = Resolution.Low;
    public int blurIterations = 1;
    public Shader fastBloomShader;
}
