using UnityEngine;

public class StaticConstants : MonoBehaviour
{
    /// <summary>
    /// Tolerance for float comparisons, used so fades and life checks stop near their bound instead
    /// of needing an exact value.
    /// </summary>
    public static float approximationFloat = 0.001f; // Used when we want to compare floats, but we dont care about super small differences that much.

    public enum WaveBlockType
    {
        none,
        top,
        bottom,
        simultaneous
    }
}
