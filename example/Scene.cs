/*
 * Builds a screen-space canvas whose game object is root, the object the player loop plays, puts
 * the game's behaviours and images under it, and wires their fields to each other and to fixed
 * tuning values. Every size passes through Add, which scales pixels laid out for 1280 x 720 by the
 * Screen size read when the Scene is created. Prefabs stay unparented, outside root. NearestBlock
 * reads the first pattern's musicBlocks, which the constructor does not set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds, under one root, the objects that the game's scene holds, joined and set as the scripts
/// expect, and the prefabs outside it. Missing art is a blank image.
/// </summary>
public class Scene
{
    public GameObject root;

    public DGA dga;
    public WaveFormMover waveFormMover;
    public WaveGenerator waveGenerator;

    public Image background;
    public Image title;
    public Image gameOver;

    public RectTransform waveFormWrapper;
    public Transform sockets;
    public Transform history;
    public Transform startLine;
    public Transform wave;

    // Pixel sizes are laid out for 1280 x 720 and scale with the screen.
    private float xScale = Screen.width / 1280f;
    /// <summary>
    /// Field initialisers run before the constructor, so both ratios are fixed at creation:
    /// Screen.width 1920 gives xScale 1.5 and a 1920 px canvas.
    /// </summary>
    private float yScale = Screen.height / 720f;

    public Scene()
    {
        RectTransform canvas = this.Add("Canvas", null, new Vector2(0.5f, 0.5f), new Vector2(1280f, 720f));
        // Unparented, the canvas lies in the stub's zero-size rect at (0, 0), and pivot (0, 0)
        // puts its lower-left corner there. Children's positions are then screen pixels, where the
        // default pivot would put that corner at (-640, -360).
        canvas.pivot = new Vector2(0f, 0f);
        this.root = canvas.gameObject;

        // As the canvas's first child, Game's DGA, InputManager and WaveFormMover run in that
        // order, before all later behaviours, in each pass of a frame.
        GameObject game = new GameObject("Game");
        game.transform.SetParent(canvas, false);
        this.dga = game.AddComponent<DGA>();
        InputManager inputManager = game.AddComponent<InputManager>();
        this.waveFormMover = game.AddComponent<WaveFormMover>();

        RectTransform backgroundRect = this.Add("Background", canvas, new Vector2(0.5f, 0.5f), new Vector2(1280f, 720f));
        this.background = backgroundRect.gameObject.AddComponent<Image>();
        VariateBackgroundColor variateBackgroundColor = backgroundRect.gameObject.AddComponent<VariateBackgroundColor>();
        variateBackgroundColor.fadeColors = new Color[] { new Color(0.2f, 0.3f, 0.5f, 1f), new Color(0.5f, 0.2f, 0.3f, 1f), new Color(0.2f, 0.5f, 0.3f, 1f) };
        variateBackgroundColor.lerpTempoSpeed = 0.5f;

        // At 720 high the 200 px band spans y 260 to 460, putting the 2 px Top and Bottom lines at
        // y 410 and 310.
        RectTransform waveForm = this.Add("WaveForm", canvas, new Vector2(0.5f, 0.5f), new Vector2(1280f, 200f));
        waveForm.gameObject.AddComponent<Image>();
        RectTransform top = this.Add("Top", waveForm, new Vector2(0.5f, 0.75f), new Vector2(1280f, 2f));
        RectTransform bottom = this.Add("Bottom", waveForm, new Vector2(0.5f, 0.25f), new Vector2(1280f, 2f));

        // Anchor x 1 with pivot x 0 starts the wrapper's left side at the canvas's right edge,
        // just off screen.
        this.waveFormWrapper = this.Add("WaveFormWrapper", canvas, new Vector2(1f, 0.5f), new Vector2(100f, 200f));
        this.waveFormWrapper.pivot = new Vector2(0f, 0.5f);
        // With Add's zero sizeDelta, Stretch makes each rect exactly the wrapper's, so blocks
        // placed in either move with it.
        this.sockets = this.Stretch(this.Add("Sockets", this.waveFormWrapper, new Vector2(0f, 0f), new Vector2(0f, 0f)));
        this.history = this.Stretch(this.Add("History", this.waveFormWrapper, new Vector2(0f, 0f), new Vector2(0f, 0f)));

        // Both are zero-size points at a quarter of the width: x 320, y 360 at 1280 x 720.
        this.startLine = this.Add("StartLine", canvas, new Vector2(0.25f, 0.5f), new Vector2(0f, 0f));
        this.wave = this.Add("Wave", canvas, new Vector2(0.25f, 0.5f), new Vector2(0f, 0f));
        this.waveGenerator = this.wave.gameObject.AddComponent<WaveGenerator>();

        RectTransform titleRect = this.Add("Title", canvas, new Vector2(0.5f, 0.5f), new Vector2(1280f, 720f));
        this.title = titleRect.gameObject.AddComponent<Image>();
        titleRect.gameObject.AddComponent<TitleControl>();

        RectTransform gameOverRect = this.Add("GameOver", canvas, new Vector2(0.5f, 0.5f), new Vector2(1280f, 720f));
        this.gameOver = gameOverRect.gameObject.AddComponent<Image>();
        this.gameOver.color = new Color(1f, 1f, 1f, 0f);
        GameOverControl gameOverControl = gameOverRect.gameObject.AddComponent<GameOverControl>();

        Text scoreText = this.Add("Score", canvas, new Vector2(0.1f, 0.9f), new Vector2(200f, 50f)).gameObject.AddComponent<Text>();
        scoreText.text = " 0";
        Text lifeText = this.Add("Life", canvas, new Vector2(0.9f, 0.9f), new Vector2(200f, 50f)).gameObject.AddComponent<Text>();

        this.dga.tempo = 1f;
        this.dga.scaleToMovementSlowDown = 160f;
        this.dga.waveFormTransparancyColor = new Color(1f, 1f, 1f, 0.5f);
        this.dga.inputManager = inputManager;
        this.dga.waveGenerator = this.waveGenerator;

        inputManager.simultaneousInputTimeThreshold = 0.1f;

        this.waveFormMover.waveFormWrapperTransform = this.waveFormWrapper;
        this.waveFormMover.waveFormWrapper = this.waveFormWrapper;
        this.waveFormMover.waveFormSocketWrapper = this.sockets;
        this.waveFormMover.minNoteStep = 0.3125f;
        // The tests expect Sockets to hold these 100 blocks plus one more for each simultaneous
        // block.
        this.waveFormMover.patternSize = 100;
        this.waveFormMover.lifeScore = 1000f;
        this.waveFormMover.musicPatterns = new WaveFormMover.SingleMusicPattern[] { new WaveFormMover.SingleMusicPattern() };
        this.waveFormMover.singleBlockPrefab = this.Prefab("SingleBlock", true);
        this.waveFormMover.simultaneousBlockPrefab = this.Prefab("SimultaneousBlock", true);
        // As a child of the SimultaneousBlock prefab, SecondBlock is copied along by each
        // Instantiate, since the stub copies children.
        this.Prefab("SecondBlock", true).transform.SetParent(this.waveFormMover.simultaneousBlockPrefab.transform, false);
        this.waveFormMover.waveFormTopSide = top;
        this.waveFormMover.waveFormBottomSide = bottom;
        this.waveFormMover.waveGenerator = this.waveGenerator;
        this.waveFormMover.gameOverControl = gameOverControl;
        this.waveFormMover.scoreText = scoreText;
        this.waveFormMover.lifeScoreText = lifeText;
        this.waveFormMover.startLine = this.startLine;

        this.waveGenerator.topColor = new Color(1f, 0f, 0f, 1f);
        this.waveGenerator.bottomColor = new Color(0f, 0f, 1f, 1f);
        this.waveGenerator.simultaneousColor = new Color(1f, 0f, 1f, 1f);
        this.waveGenerator.topWaveLineImage = top.gameObject.AddComponent<Image>();
        this.waveGenerator.bottomWaveLineImage = bottom.gameObject.AddComponent<Image>();
        this.waveGenerator.waveFormBackgroundRectTransform = waveForm;
        this.waveGenerator.waveFormTopRectTransform = top;
        this.waveGenerator.waveFormBottomRectTransform = bottom;
        this.waveGenerator.generatedBlockWrapper = this.history;
        this.waveGenerator.waveFormMover = this.waveFormMover;
        this.waveGenerator.topPrefab = this.Prefab("TopBlock", true);
        this.waveGenerator.bottomPrefab = this.Prefab("BottomBlock", true);
        this.waveGenerator.simultaneousPrefab = this.Prefab("SimultaneousWaveBlock", true);

        // Drawn pieces go once they scroll past the screen's left edge.
        this.waveGenerator.waveBlockWrapper = this.Prefab("WaveBlockWrapper", false);
        // Set on the prefab, so each copy of the wrapper gets its own cleaner with threshold 0.
        this.waveGenerator.waveBlockWrapper.AddComponent<SpawnCleaner>().threshold = 0f;
    }

    /// <summary>
    /// The index of the pattern block nearest the start line, by the distance that the scoring
    /// measures.
    /// </summary>
    public int NearestBlock()
    {
        WaveFormMover.MusicBlock[] musicBlocks = this.waveFormMover.musicPatterns[0].musicBlocks;
        int nearest = 0;

        // Squared distances order the same as distances, without a square root. Strict less-than
        // keeps the lower index on a tie, and a single block gives 0.
        for (int i = 1; i < musicBlocks.Length; i++)
            if ((musicBlocks[i].musicBlockTransform.position - this.startLine.position).sqrMagnitude
              < (musicBlocks[nearest].musicBlockTransform.position - this.startLine.position).sqrMagnitude)
                nearest = i;

        return nearest;
    }

    private RectTransform Add(string name, Transform parent, Vector2 anchor, Vector2 pixels)
    {
        RectTransform rectTransform = new GameObject(name).AddComponent<RectTransform>();
        // Equal anchors make the rect's size just the scaled sizeDelta, centred on the anchor by
        // the default 0.5 pivot.
        rectTransform.anchorMin = anchor;
        rectTransform.anchorMax = anchor;
        rectTransform.sizeDelta = new Vector2(pixels.x * this.xScale, pixels.y * this.yScale);
        // With worldPositionStays false, anchoredPosition stays zero and the rect sits on its
        // anchor; true would have the stub offset it to keep its unparented position.
        rectTransform.SetParent(parent, false);

        return rectTransform;
    }

    // Stretched over its parent's rect.
    private RectTransform Stretch(RectTransform rectTransform)
    {
        rectTransform.anchorMin = new Vector2(0f, 0f);
        rectTransform.anchorMax = new Vector2(1f, 1f);

        return rectTransform;
    }

    // Outside the scene, so the player loop never calls it.
    private GameObject Prefab(string name, bool withImage)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<RectTransform>();

        if (withImage)
            prefab.AddComponent<Image>();

        return prefab;
    }
}
