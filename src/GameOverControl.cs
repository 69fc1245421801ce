/*
 * Fades the attached UI Image from transparent to opaque after StartFade is called, raising its
 * alpha each frame by DGA.control's clamped frame time times fadeSpeed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverControl : MonoBehaviour
{
    private Image gameOverImage;

    private bool fadeIn;
    public float fadeSpeed = 5f;
    private float fadeProgress = 0f;

    public void Awake()
    {
        this.gameOverImage = this.transform.GetComponent<Image>();
    }

    public void StartFade()
    {
        this.fadeIn = true;
    }

    public void Update()
    {
        if (this.fadeIn)
        {
            // Stops once alpha is within approximationFloat of 1; at the smallest step, 0.016 × 5
            // = 0.08, that takes 13 frames.
            if (this.fadeProgress < 1f - StaticConstants.approximationFloat)
            {
                this.fadeProgress += DGA.control.clampedDeltaTime * this.fadeSpeed;
                this.fadeProgress = Mathf.Clamp(this.fadeProgress, 0f, 1f);

                Color fadeColor = new Color(this.gameOverImage.color.r, this.gameOverImage.color.g, this.gameOverImage.color.b, this.fadeProgress);
                this.gameOverImage.color = fadeColor;
            }
        }
    }
}
