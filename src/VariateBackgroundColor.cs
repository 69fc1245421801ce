/*
 * Cycles the attached Image toward randomly chosen fadeColors, at a speed scaled by
 * DGA.control.tempo.
 */
using UnityEngine;
using UnityEngine.UI;

public class VariateBackgroundColor : MonoBehaviour
{
    public Color[] fadeColors;

    public float lerpTempoSpeed;

    private Image colorVariatedImage;

    private int currentFadeIndex;
    private float lerpProgress;

    public void Awake()
    {
        this.colorVariatedImage = this.transform.GetComponent<Image>();
    }

    public void Update()
    {
        if (lerpProgress < 1f - StaticConstants.approximationFloat)
        {
            this.lerpProgress += DGA.control.clampedDeltaTime * this.lerpTempoSpeed * DGA.control.tempo;
            this.lerpProgress = Mathf.Clamp(this.lerpProgress, 0f, 1f);

            // Blending from the current color makes each frame cover lerpProgress of the remaining
            // gap.
            this.colorVariatedImage.color = Color.Lerp(this.colorVariatedImage.color, fadeColors[this.currentFadeIndex], this.lerpProgress);
        }
        else
        {
            // Float Random.Range can return its maximum; clamping maps that to the last index,
            // e.g. 4.0 to 3 with four colors.
            this.currentFadeIndex = Mathf.FloorToInt(Mathf.Clamp(UnityEngine.Random.Range(0f, this.fadeColors.Length), 0f, this.fadeColors.Length - 1));

            this.lerpProgress = 0f;
        }
    }
}
