/*
 * Builds a random row of note blocks, scrolls it leftward, and scores the player by comparing the
 * note nearest startLine with the block type WaveGenerator is drawing. Start calls
 * GenerateWaveform, which fills musicPatterns[0] with patternSize random blocks and calls
 * Initialize to instantiate them under waveFormSocketWrapper and measure their heights. After
 * DGA.control.gameStarted, each Update moves the wrapper, finds the nearest note and updates score
 * and life. Past the left limit the blocks are destroyed and a new pattern is generated, while
 * lifeScore carries over.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class WaveFormMover : MonoBehaviour
{
    /// <summary>
    /// Initialize instantiates the blocks of every pattern, but only musicPatterns[0] is
    /// regenerated, searched for the nearest note and scored.
    /// </summary>
    [Serializable]
    public class SingleMusicPattern
    {
        public MusicBlock[] musicBlocks;
    }

    [Serializable]
    public class MusicBlock
    {
        public float relativeStartTime;
        public float relativeEndTime;
        public StaticConstants.WaveBlockType waveBlockType;

        [HideInInspector]
        public GameObject blockPrefab;
        [HideInInspector]
        public float yOffset;
        [HideInInspector]
        public GameObject musicBlock;
        [HideInInspector]
        public Transform musicBlockTransform;
        [HideInInspector]
        public RectTransform musicBlockRectTransform;
        [HideInInspector]
        public Image musicBlockImage;
        [HideInInspector]
        public float deltaCoefficient;

        /// <summary>
        /// Instantiates this block under waveFormSocketWrapper and pins it to one point of that
        /// parent: x is minNoteStep × relativeStartTime, y is the anchorMin.y of the top or bottom
        /// side, and width is (relativeEndTime - relativeStartTime) × defaultBlockWidth × 0.625,
        /// e.g. 1 × 8 × 0.625 = 5.
        /// </summary>
        public void Initialize(
                ref GameObject singleBlockPrefab, ref GameObject simultaneousBlockPrefab,
                ref float minNoteStep, ref float defaultBlockWidth,
                ref Transform waveFormSocketWrapper,
                ref float yOffset, ref float simultaneousYOffset,
                Color waveFormTransparancyColor,
                ref RectTransform waveFormTopSide, ref RectTransform waveFormBottomSide
        )
        {
            // Prepare
            this.deltaCoefficient = this.relativeEndTime - this.relativeStartTime;

            this.yOffset = yOffset;

            // Prepare prefab
            float pivotY;
            float heightMultiplier;

            // Bottom and simultaneous blocks hang down from the bottom side (pivot y 1); top and
            // none fall to the default and stand up from the top side (pivot y 0). Height is 0.041
            // of screen height, or 0.069 for simultaneous.
            switch (this.waveBlockType)
            {
                case StaticConstants.WaveBlockType.bottom:
                    this.yOffset = waveFormBottomSide.anchorMin.y;

                    blockPrefab = singleBlockPrefab;
                    pivotY = 1f;
                    heightMultiplier = .041f;
                    break;
                case StaticConstants.WaveBlockType.simultaneous:
                    this.yOffset = waveFormBottomSide.anchorMin.y;

                    blockPrefab = simultaneousBlockPrefab;
                    pivotY = 1f;
                    heightMultiplier = .069f;
                    break;
                default:
                    blockPrefab = singleBlockPrefab;

                    this.yOffset = waveFormTopSide.anchorMin.y;

                    pivotY = 0f;
                    heightMultiplier = .041f;
                    break;
            }

            // Create block instance
            this.musicBlock = Instantiate(blockPrefab);
            this.musicBlockTransform = this.musicBlock.transform;

            // Parenting under the socket wrapper lets MoveWaveForm destroy all blocks by clearing
            // its children.
            this.musicBlockTransform.SetParent(waveFormSocketWrapper, true);

            this.musicBlockRectTransform = this.musicBlockTransform.GetComponent<RectTransform>();
            this.musicBlockImage = this.musicBlockRectTransform.GetComponent<Image>();
            this.musicBlockImage.color = waveFormTransparancyColor;

            float defaultBlockWidthModifier = 0.625f;

            // Adapt block GameObject to the wave form
            this.musicBlockRectTransform.pivot = new Vector2(0f, pivotY);
            this.musicBlockRectTransform.sizeDelta = new Vector2(this.deltaCoefficient * defaultBlockWidth * defaultBlockWidthModifier, Screen.height * heightMultiplier);
            // Equal anchorMin and anchorMax give a fixed size from sizeDelta, and the zero
            // anchoredPosition keeps the pivot on that anchor point.
            this.musicBlockRectTransform.anchoredPosition = new Vector2(0, 0);
            Vector2 anchorPosition = new Vector2(minNoteStep * (relativeStartTime), this.yOffset);
            this.musicBlockRectTransform.anchorMin = anchorPosition;
            this.musicBlockRectTransform.anchorMax = anchorPosition;

            // Additional stuff for simultaneous pressure mode
            if (this.waveBlockType == StaticConstants.WaveBlockType.simultaneous)
            {
                // The simultaneous prefab must have a child; it is moved to the socket wrapper, so
                // clearing that wrapper destroys it too, and becomes the upper half, standing on
                // the top side at the same x and size.
                Transform secondChildTransform = this.musicBlockTransform.GetChild(0);

                secondChildTransform.SetParent(waveFormSocketWrapper, true);

                RectTransform secondChildRectTransform = secondChildTransform.GetComponent<RectTransform>();

                Image secondChildImage = secondChildTransform.GetComponent<Image>();
                secondChildImage.color = waveFormTransparancyColor;

                secondChildRectTransform.pivot = new Vector2(0f, 0f);
                secondChildRectTransform.sizeDelta = new Vector2(this.deltaCoefficient * defaultBlockWidth * defaultBlockWidthModifier, Screen.height * heightMultiplier);

                secondChildRectTransform.anchoredPosition = new Vector2(0, 0);
                Vector2 position = new Vector2(minNoteStep * (relativeStartTime), waveFormTopSide.anchorMin.y);

                secondChildRectTransform.anchorMin = position;
                secondChildRectTransform.anchorMax = position;
            }
        }
    }

    public Transform waveFormWrapperTransform;

    public float minNoteStep;
    /// <summary>
    /// Wrapper for wave form objects.
    /// </summary>
    public Transform waveFormWrapper;

    public float yOffset;
    public float simultaneousYOffset;

    public GameObject singleBlockPrefab;
    public GameObject simultaneousBlockPrefab;

    public Transform waveFormSocketWrapper;

    public GameOverControl gameOverControl;


    public SingleMusicPattern[] musicPatterns;

    private RectTransform waveFormWrapperRectTransform;

    private float xPosition;
    private float yPosition;
    private float originalYPosition;
    private float defaultBlockWidth;

    /// <summary>
    /// Heights of the last simultaneous and last single block in musicPatterns[0]; WaveGenerator
    /// passes them by ref to size the blocks it draws.
    /// </summary>
    [HideInInspector]
    public float simultaneousHeightDelta;
    [HideInInspector]
    public float singleHeightDelta;

    public RectTransform waveFormTopSide;
    public RectTransform waveFormBottomSide;

    public WaveGenerator waveGenerator;

    [HideInInspector]
    public float playerScore;
    private float singleScoreStep = 10f;
    public Text scoreText;

    public float lifeScore = 1000;
    private float singleLifeScoreStep = 1f;
    public Text lifeScoreText;

    public Transform startLine;
    private int closestNoteIndex = 0;

    public int patternSize = 100;


    /// <summary>
    /// GenerateWaveform calls this after each regeneration, so it also resets the wrapper to x 1
    /// and its original y.
    /// </summary>
    public void Initialize()
    {
        // Prepare references
        this.waveFormWrapperRectTransform = this.waveFormWrapperTransform.GetComponent<RectTransform>();

        // Save first Y
        this.originalYPosition = this.waveFormWrapperRectTransform.anchorMin.y;
        this.yPosition = this.originalYPosition;

        this.xPosition = 1f;

        // For example, minNoteStep 0.05, scaleToMovementSlowDown 160 and a 1920-wide screen give
        // 0.05 × 160 × 1.5 = 12.
        this.defaultBlockWidth = this.minNoteStep * DGA.control.scaleToMovementSlowDown * (Screen.width / 1280f);

        // Instantiate prefabs and do the basic calculation in this step.
        for (int i = 0; i < this.musicPatterns.Length; i++)
            for (int k = 0; k < this.musicPatterns[i].musicBlocks.Length; k++)
                this.musicPatterns[i].musicBlocks[k].Initialize(
                    ref this.singleBlockPrefab,
                    ref this.simultaneousBlockPrefab,

                    ref this.minNoteStep,
                    ref this.defaultBlockWidth,

                    ref this.waveFormSocketWrapper,

                    ref this.yOffset,
                    ref this.simultaneousYOffset,
                    DGA.control.waveFormTransparancyColor,

                    ref this.waveFormTopSide,
                    ref this.waveFormBottomSide
                );

        // Get simultaneous height delta
        for (int i = this.musicPatterns[0].musicBlocks.Length - 1; i >= 0; i--)
        {
            MusicBlock musicBlock = this.musicPatterns[0].musicBlocks[i];

            if (musicBlock.waveBlockType == StaticConstants.WaveBlockType.simultaneous)
            {
                this.simultaneousHeightDelta = musicBlock.musicBlockRectTransform.sizeDelta.y;
                break;
            }
        }

        // Get single height delta
        for (int i = this.musicPatterns[0].musicBlocks.Length - 1; i >= 0; i--)
        {
            MusicBlock musicBlock = this.musicPatterns[0].musicBlocks[i];
            
            if (musicBlock.waveBlockType == StaticConstants.WaveBlockType.top || musicBlock.waveBlockType == StaticConstants.WaveBlockType.bottom)
            {
                this.singleHeightDelta = musicBlock.musicBlockRectTransform.sizeDelta.y;
                break;
            }
        }
    }

    private void MoveWaveForm()
    {
        // While x is above -2.4 the wrapper keeps moving; past it the row restarts at x 1.
        if (this.xPosition > -2.4f)
        {
            Vector2 position = new Vector2(this.xPosition, this.yPosition);

            this.waveFormWrapperRectTransform.anchorMin = position;
            this.waveFormWrapperRectTransform.anchorMax = position;

            // DGA.Initialize multiplied tempo by Screen.width / 1280 and this multiplies by 1280 /
            // Screen.width, so the rate is Inspector tempo × 0.125 anchor units per second while
            // frame time stays inside the clamp; tempo 2 gives 0.25, so crossing from 1 to -2.4
            // takes 13.6 seconds.
            this.xPosition -= DGA.control.clampedDeltaTime * DGA.control.tempo * 0.125f * (1280f / Screen.width);
        }
        else
        {
            this.xPosition = 1f;
            this.yPosition = this.originalYPosition;

            // Destroy old ones
            for (int i = this.waveFormSocketWrapper.childCount - 1; i >= 0; i--)
                Destroy(this.waveFormSocketWrapper.GetChild(i).gameObject);

            // This replaces musicPatterns[0] before DetectActiveNote runs in the same Update, so
            // the search reads only new blocks.
            this.GenerateWaveform();
        }
    }
    
    public void Update()
    {
        if(DGA.control.gameStarted)
        {
            this.MoveWaveForm();

            this.DetectActiveNote();

            // Scoring is skipped while the nearest note is the first or last block, which covers
            // frames where no block is nearer than its predecessor.
            if (this.closestNoteIndex != 0
              && this.closestNoteIndex != this.musicPatterns[0].musicBlocks.Length - 1)
                this.CalculatePlayerScore();
        }
    }

    private void CalculatePlayerScore()
    {
        // Per frame, not per second: when the nearest note's type equals the type WaveGenerator is
        // drawing, score gains 20 and life 1.1; otherwise, including none while nothing is held,
        // score gains 0 and life drops 0.8, so 1000 life lasts 1250 mismatched frames.
        this.playerScore += this.singleScoreStep * (this.musicPatterns[0].musicBlocks[this.closestNoteIndex].waveBlockType == this.waveGenerator.previousWaveBlockType ? 2f : 0f);
        this.playerScore = Mathf.Clamp(this.playerScore, 0f, 2000000f);

        this.lifeScore += this.singleLifeScoreStep * (this.musicPatterns[0].musicBlocks[this.closestNoteIndex].waveBlockType == this.waveGenerator.previousWaveBlockType ? 1.1f : -.8f);
        this.lifeScore = Mathf.Clamp(this.lifeScore, 0f, 2000000f);

        this.scoreText.text = " " + Mathf.FloorToInt(this.playerScore).ToString();
        this.lifeScoreText.text = " " + Mathf.FloorToInt(this.lifeScore).ToString();

        // Life is clamped at 0, so this fires at zero and calls StartFade again on each later
        // scored frame.
        if (this.lifeScore < StaticConstants.approximationFloat)
            this.gameOverControl.StartFade();
    }

    /// <summary>
    /// Keeps the last index whose block is nearer startLine than its predecessor; if distances fall
    /// and then rise, that is the nearest block, e.g. distances 5, 3, 1, 2, 4 give index 2.
    /// </summary>
    private void DetectActiveNote()
    {
        this.closestNoteIndex = 0;

        for (int i = 1; i < this.musicPatterns[0].musicBlocks.Length; i++)
        {
            if ((this.musicPatterns[0].musicBlocks[i].musicBlockTransform.position - this.startLine.position).sqrMagnitude
              < (this.musicPatterns[0].musicBlocks[i - 1].musicBlockTransform.position - this.startLine.position).sqrMagnitude)
                this.closestNoteIndex = i;
        }
    }

    private void GenerateWaveform()
    {
        this.musicPatterns[0].musicBlocks = new MusicBlock[this.patternSize];

        for (int i = this.patternSize - 1; i >= 0; i--)
        {
            this.musicPatterns[0].musicBlocks[i] = new MusicBlock();

            MusicBlock musicBlock = this.musicPatterns[0].musicBlocks[i];

            // Each block covers one step, so blocks sit side by side at x anchors minNoteStep × i.
            musicBlock.relativeStartTime = i;
            musicBlock.relativeEndTime = i + 1;

            // Float Random.Range can return 3; the clamp maps it to 2, so 0, 1 or 2 selects top,
            // bottom or simultaneous.
            switch(Mathf.FloorToInt(Mathf.Clamp(UnityEngine.Random.Range(0f, 3f), 0f, 2f)))
            {
                case 0:
                    musicBlock.waveBlockType = StaticConstants.WaveBlockType.top;
                    break;
                case 1:
                    musicBlock.waveBlockType = StaticConstants.WaveBlockType.bottom;
                    break;
                case 2:
                    musicBlock.waveBlockType = StaticConstants.WaveBlockType.simultaneous;
                    break;
            }
        }

        this.Initialize();
    }

    /// <summary>
    /// Start runs after every Awake, so DGA.control and its scaled tempo exist before
    /// GenerateWaveform; playerScore is set to 0 only here.
    /// </summary>
    public void Start()
    {
        this.playerScore = 0f;
        this.lifeScoreText.text = " " + Mathf.FloorToInt(this.lifeScore).ToString();

        GenerateWaveform();
    }
}
