/*
 * Starts the game on a Submit press by setting DGA.control.gameStarted, then fades the attached
 * title Image's alpha from 1 to 0 using the shared clamped frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleControl : MonoBehaviour
{
    private Image titleImage;

    private bool fadeOut;
    public float fadeSpeed = 5f;
    private float fadeProgress = 1f;

    public void Awake()
    {
        this.titleImage = this.transform.GetComponent<Image>();
    }

    public void Update()
    {
        // A later Submit press only sets the same two flags again, so the fade is not restarted.
        if(Input.GetButtonDown("Submit"))
        {
            this.fadeOut = true;

            DGA.control.gameStarted = true;
        } 

        if (this.fadeOut)
        {
            if(this.fadeProgress > StaticConstants.approximationFloat)
            {
                this.fadeProgress -= DGA.control.clampedDeltaTime * this.fadeSpeed;
                this.fadeProgress = Mathf.Clamp(this.fadeProgress, 0f, 1f);

                Color fadeColor = new Color(this.titleImage.color.r, this.titleImage.color.g, this.titleImage.color.b, this.fadeProgress);
                this.titleImage.color = fadeColor;
            }
        }
    }
}
