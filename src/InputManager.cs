using UnityEngine;

public class InputManager : MonoBehaviour
{
    [HideInInspector]
    /// <summary>
    /// Indicates whether the top input is currently active or not.
    /// </summary>
    public bool topInputActive;

    [HideInInspector]
    /// <summary>
    /// Indicates whether the bottom input is currently active or not.
    /// </summary>
    public bool bottomInputActive;

    [HideInInspector]
    public bool simultaneousInputActive;

    private float topInputStartTime;
    private float bottomInputStartTime;

    public float simultaneousInputTimeThreshold = 0.1f;

    /// <summary>
    /// Initializes the <see cref="InputManager"/>.
    /// </summary>
    public void Initialize()
    {
        // Pushes the top start time two thresholds away from the bottom one, so a bottom press
        // before any top press is never taken as simultaneous.
        this.topInputStartTime = bottomInputStartTime - (simultaneousInputTimeThreshold * 2);
    }

    /// <summary>
    /// Cache user input to make it easier to use.
    /// </summary>
    private void CacheInput()
    {
        if(Input.GetButton("topInput"))
        {
            // The start time is recorded only on the press edge, so holding a button keeps its
            // original start time.
            if(!this.topInputActive)
                this.topInputStartTime = Time.time;

            this.topInputActive = true;
        }
        else
            this.topInputActive = false;

        if(Input.GetButton("bottomInput"))
        {
            if(!this.bottomInputActive)
                this.bottomInputStartTime = Time.time;

            this.bottomInputActive = true;
        }
        else
            this.bottomInputActive = false;

        // Both buttons must be held and have gone down within the threshold of each other;
        // pressing one and later adding the other never counts as simultaneous.
        this.simultaneousInputActive
            = topInputActive && bottomInputActive && Mathf.Abs(this.topInputStartTime - this.bottomInputStartTime) < this.simultaneousInputTimeThreshold;
    }

    public void Update()
    {
        this.CacheInput();

        if (Input.GetButtonDown("Cancel"))
            Application.Quit();
    }
}
