/*
 * Draws the player's held inputs as colored blocks that widen while the input is held. Each Update
 * picks simultaneous, top or bottom input in that priority and either grows the block in progress
 * or finishes it and starts another; releasing everything finishes it. A finished block moves from
 * under this object to generatedBlockWrapper. previousWaveBlockType holds the type being drawn, or
 * none between blocks, and WaveFormMover scores against it.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveGenerator : MonoBehaviour
{
    /// <summary>
    /// One drawn block: an instantiated wrapper under this object plus a child block whose height
    /// is set once and whose width grows from zero.
    /// </summary>
    private class WaveBlock
    {
        private GameObject wrapper;
        private GameObject block;

        [HideInInspector]
        public Transform wrapperTransform;
        private Transform blockTransform;

        private RectTransform blockRectTransform;
        private Image blockImage;

        private RectTransform waveWrapperRectTransform;

        private StaticConstants.WaveBlockType waveBlockType;

        private RectTransform waveFormTopRectTransform;
        private RectTransform waveFormBottomRectTransform;

        private float xSize;

        public WaveBlock(ref GameObject prefab, ref Transform waveWrapper, ref GameObject waveBlockWrapper,
                        ref float scaleToMovementSlowDown, ref RectTransform waveFormTopRectTransform,
                        ref RectTransform waveFormBottomRectTransform, ref StaticConstants.WaveBlockType waveBlockType)
        {
            this.waveBlockType = waveBlockType;
            this.waveFormTopRectTransform = waveFormTopRectTransform;
            this.waveFormBottomRectTransform = waveFormBottomRectTransform;

            // Init wrapper
            wrapper = Instantiate(waveBlockWrapper);
            wrapperTransform = wrapper.transform;
            this.waveWrapperRectTransform = wrapper.transform.GetComponent<RectTransform>();

            // Zero size and anchoredPosition collapse the wrapper onto its anchor point inside
            // waveWrapper, this component's own transform.
            this.wrapperTransform.SetParent(waveWrapper, true);

            this.waveWrapperRectTransform.sizeDelta = new Vector2(0, 0);
            this.waveWrapperRectTransform.anchoredPosition = new Vector3(0, 0, 0);

            // Init block
            block = Instantiate(prefab);
            blockTransform = block.transform;

            blockTransform.SetParent(this.wrapperTransform, true);

            blockRectTransform = blockTransform.GetComponent<RectTransform>();

            blockRectTransform.anchoredPosition = new Vector2(0, 0);

            blockImage = blockTransform.GetComponent<Image>();

            blockRectTransform.sizeDelta = new Vector2(0, 0);
        }

        /// <summary>
        /// Anchoring at the wrapper's center with pivot x 1 keeps the right edge on that point, so
        /// growing width extends the block leftward.
        /// </summary>
        public void PlaceWaveBlock(ref float blockHeightDelta)
        {
            this.blockRectTransform.anchorMin = new Vector2(.5f, .5f);
            this.blockRectTransform.anchorMax = new Vector2(.5f, .5f);

            // Top blocks rise from the center (pivot y 0) and bottom blocks hang from it (pivot y
            // 1); both are as tall as the difference of the two wave lines' world y plus
            // blockHeightDelta.
            if (this.waveBlockType == StaticConstants.WaveBlockType.top)
            {
                this.blockRectTransform.pivot = new Vector2(1f, 0f);

                this.blockRectTransform.sizeDelta = new Vector2(0,
                            this.waveFormTopRectTransform.position.y
                            - this.waveFormBottomRectTransform.position.y
                            + blockHeightDelta
                );
            }
            else if (this.waveBlockType == StaticConstants.WaveBlockType.bottom)
            {
                this.blockRectTransform.pivot = new Vector2(1f, 1f);

                this.blockRectTransform.sizeDelta = new Vector2(0,
                            this.waveFormTopRectTransform.position.y
                            - this.waveFormBottomRectTransform.position.y
                            + blockHeightDelta
                );
            }
            else
            {
                // Centered and twice that height to cover both sides: a gap of 100 with delta 30
                // gives single blocks 130 and this one 260.
                this.blockRectTransform.pivot = new Vector2(1f, .5f);

                this.blockRectTransform.sizeDelta = new Vector2(0,
                        blockHeightDelta * 2f
                        + (this.waveFormTopRectTransform.position.y - this.waveFormBottomRectTransform.position.y) * 2f
                );
            }
        }

        public void ColorWaveBlock(Color blockColor)
        {
            this.blockImage.color = blockColor;
        }

        /// <summary>
        /// Applies the width accumulated so far before adding growSpeed, so widths lag one call:
        /// growSpeed 4 gives 0, 4, 8.
        /// </summary>
        public void GrowWaveBlock(float growSpeed)
        {
            this.blockRectTransform.sizeDelta = new Vector2(this.xSize, this.blockRectTransform.sizeDelta.y);
            this.xSize += growSpeed;
        }
    }

    public GameObject topPrefab;

    public Color simultaneousColor;
    public Color topColor;
    public Color bottomColor;

    public Image topWaveLineImage;
    public Image bottomWaveLineImage;

    public GameObject bottomPrefab;

    public GameObject simultaneousPrefab;

    public GameObject waveBlockWrapper;

    public Transform generatedBlockWrapper;

    public RectTransform waveFormBackgroundRectTransform;

    public RectTransform waveFormTopRectTransform;
    public RectTransform waveFormBottomRectTransform;

    private Image waveFormBackgroundImage;

    private Transform waveWrapper;

    private WaveBlock currentWaveBlock;

    private bool currentInputActive;

    /// <summary>
    /// Type of the block in progress, or none after SetCurrentBlockForHistory; WaveFormMover reads
    /// it when scoring.
    /// </summary>
    [HideInInspector]
    public StaticConstants.WaveBlockType previousWaveBlockType;

    public WaveFormMover waveFormMover;


    /// <summary>
    /// DGA.Initialize calls this from DGA's Awake, so waveWrapper is set before any Update creates
    /// a block.
    /// </summary>
    public void Initialize()
    {
        this.waveWrapper = this.transform;

        this.topWaveLineImage.color = this.topColor;
        this.bottomWaveLineImage.color = this.bottomColor;
    }

    private void Start()
    {
        this.waveFormBackgroundImage = this.waveFormBackgroundRectTransform.GetComponent<Image>();
        this.waveFormBackgroundImage.color = DGA.control.waveFormTransparancyColor;
    }

    private void ManageBlockGeneration(ref GameObject prefab, ref float blockHeightDelta, StaticConstants.WaveBlockType waveBlockType)
    {
        if (this.currentInputActive)
        {
            // Moving from one side into simultaneous always splits the block, even though that
            // side's button stays held.
            if (this.previousWaveBlockType != StaticConstants.WaveBlockType.simultaneous && DGA.control.inputManager.simultaneousInputActive)
            {
                SetCurrentBlockForHistory();

                StartANewBlock(ref prefab, ref blockHeightDelta, ref waveBlockType);
            }
            else if (this.previousWaveBlockType == StaticConstants.WaveBlockType.simultaneous && DGA.control.inputManager.simultaneousInputActive
                    || this.previousWaveBlockType == StaticConstants.WaveBlockType.top && DGA.control.inputManager.topInputActive
                    || this.previousWaveBlockType == StaticConstants.WaveBlockType.bottom && DGA.control.inputManager.bottomInputActive)
            {
                // The held input still matches the block, so it widens by tempo × clamped frame
                // time × scaleToMovementSlowDown: tempo 1, 0.016 seconds and 160 add 2.56 per
                // frame.
                this.currentWaveBlock.GrowWaveBlock(DGA.control.tempo * DGA.control.clampedDeltaTime * DGA.control.scaleToMovementSlowDown);
            }
            else
            {
                // Any other change, such as top to bottom or simultaneous down to one side,
                // finishes the old block and starts another in the same frame.
                SetCurrentBlockForHistory();

                StartANewBlock(ref prefab, ref blockHeightDelta, ref waveBlockType);
            }
        }
        else
            StartANewBlock(ref prefab, ref blockHeightDelta, ref waveBlockType);
    }

    /// <summary>
    /// waveBlockType fixes the new block's shape, while the type and color recorded below follow
    /// the input flags in Update's priority order, so both agree.
    /// </summary>
    private void StartANewBlock(ref GameObject prefab, ref float blockHeightDelta, ref StaticConstants.WaveBlockType waveBlockType)
    {
        this.currentWaveBlock = new WaveBlock(
            ref prefab,
            ref this.waveWrapper,
            ref waveBlockWrapper,
            ref DGA.control.scaleToMovementSlowDown,
            ref this.waveFormTopRectTransform,
            ref this.waveFormBottomRectTransform,
            ref waveBlockType
        );

        this.currentWaveBlock.PlaceWaveBlock(ref blockHeightDelta);

        this.currentInputActive = true;

        if (DGA.control.inputManager.simultaneousInputActive)
        {
            this.previousWaveBlockType = StaticConstants.WaveBlockType.simultaneous;
            this.currentWaveBlock.ColorWaveBlock(this.simultaneousColor);
        }
        else 
        {
            if (DGA.control.inputManager.topInputActive)
            {
                this.previousWaveBlockType = StaticConstants.WaveBlockType.top;
                this.currentWaveBlock.ColorWaveBlock(this.topColor);
            }
            else if(DGA.control.inputManager.bottomInputActive)
            {
                this.previousWaveBlockType = StaticConstants.WaveBlockType.bottom;
                this.currentWaveBlock.ColorWaveBlock(this.bottomColor);
            }
        }
    }

    /// <summary>
    /// Keeping the world position leaves the finished block where it was drawn, now under
    /// generatedBlockWrapper.
    /// </summary>
    private void SetCurrentBlockForHistory()
    {
        this.previousWaveBlockType = StaticConstants.WaveBlockType.none;

        // The first check covers the time before any block exists; the second also catches a
        // destroyed wrapper, since destroyed Unity objects compare equal to null.
        if(this.currentWaveBlock != null && this.currentWaveBlock.wrapperTransform != null)
            this.currentWaveBlock.wrapperTransform.SetParent(this.generatedBlockWrapper, true);
    }

    private void Update()
    {
        // When both buttons are held but were pressed further apart than the input manager's
        // threshold, simultaneousInputActive is false and the top branch wins.
        if (DGA.control.inputManager.simultaneousInputActive)
            this.ManageBlockGeneration(ref this.simultaneousPrefab, ref this.waveFormMover.simultaneousHeightDelta, StaticConstants.WaveBlockType.simultaneous);
        else if (DGA.control.inputManager.topInputActive)
            this.ManageBlockGeneration(ref this.topPrefab, ref this.waveFormMover.singleHeightDelta, StaticConstants.WaveBlockType.top);
        else if (DGA.control.inputManager.bottomInputActive)
            this.ManageBlockGeneration(ref this.bottomPrefab, ref this.waveFormMover.singleHeightDelta, StaticConstants.WaveBlockType.bottom);
        else
        {
            // Clearing this makes the next press start a fresh block instead of growing the
            // finished one.
            this.currentInputActive = false;

            this.SetCurrentBlockForHistory();
        }
    }
}
