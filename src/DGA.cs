using UnityEngine;

public class DGA : MonoBehaviour
{
    public InputManager inputManager;
    public WaveGenerator waveGenerator;

    public float tempo;
    public float scaleToMovementSlowDown = 160; // This constant is used to scale the values down.

    public Color waveFormTransparancyColor;

    [HideInInspector]
    public static DGA control;

    [HideInInspector]
    public float clampedDeltaTime;

    [HideInInspector]
    public float startTime;


    [HideInInspector]
    public bool gameStarted;

    /// <summary>
    /// Initializes the game.
    /// </summary>
    private void Initialize()
    {
        this.inputManager.Initialize();
        this.waveGenerator.Initialize();

        // Scales tempo by screen width, e.g. 1920 wide gives tempo times 1.5.
        this.tempo *= Screen.width / 1280f; // 1280 is the width which the game is designed for.
    }

    // Awake is called once before Start
    public void Awake()
    {
        // If the control static variable is not set yet, do it.
        if (control == null)
        {
            control = this;
            this.Initialize();
        }
        else
            Destroy(this.gameObject);
    }

    public void Update()
    {
        // Clamps the frame time so every per-frame step assumes between about 60 and about 17
        // frames per second; a 0.2 s hitch still advances only 0.06.
        this.clampedDeltaTime = Mathf.Clamp(Time.deltaTime, 0.016f, 0.06f);
    }
}
