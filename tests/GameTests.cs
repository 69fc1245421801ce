/*
 * Checks the game's scripts by building the scene and driving Player.Frame with held buttons, then
 * reading positions, colours, texts and the scripts' fields. The constructor plays one frame, so
 * every test begins after each behaviour's Awake and Start have run. Screen and DGA.control are
 * statics, so NewScene clears DGA.control, and a test that changes Screen restores it in finally.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep state in statics such as DGA.control.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job: each builds the scene and plays frames through Player.Frame, as the example does.
/// </summary>
public class GameTests
{
    private const float frameTime = 1f / 60f;

    private Scene scene;

    public GameTests()
    {
        this.scene = NewScene();
        this.Play(1);
    }

    private static Scene NewScene()
    {
        // A DGA left in control by an earlier scene would make this scene's DGA a second one,
        // which the first test shows being destroyed.
        DGA.control = null;

        return new Scene();
    }

    private void Play(int frames, params string[] buttons)
    {
        // Frame's result is ignored, so Cancel here does not stop the loop.
        for (int i = 0; i < frames; i++)
            Player.Frame(this.scene.root, frameTime, buttons);
    }

    private int SimultaneousBlocks()
    {
        return this.scene.waveFormMover.musicPatterns[0].musicBlocks.Count(block => block.waveBlockType == StaticConstants.WaveBlockType.simultaneous);
    }

    [Fact]
    public void DgaScalesTempoKeepsOneControlAndClampsFrameTime()
    {
        // Scene reads Screen only when built, so the width must change before NewScene. A width of
        // 1920 gives xScale 1.5, and the tempo is expected to scale to 1.5 with it.
        Screen.width = 1920;

        try
        {
            this.scene = NewScene();
            this.Play(1);
        }
        finally
        {
            Screen.width = 1280;
        }

        Assert.Same(this.scene.dga, DGA.control);
        Assert.Equal(1.5f, this.scene.dga.tempo, 4);

        GameObject second = new GameObject("Second");
        second.AddComponent<DGA>();
        second.transform.SetParent(this.scene.root.transform, false);

        Player.Frame(this.scene.root, 0.2f);
        Assert.True(second == null);
        Assert.Same(this.scene.dga, DGA.control);
        Assert.Equal(0.06f, DGA.control.clampedDeltaTime);

        Player.Frame(this.scene.root, 0.001f);
        Assert.Equal(0.016f, DGA.control.clampedDeltaTime);
    }

    [Fact]
    public void InputManagerTellsSimultaneousPressesAndQuitsOnCancel()
    {
        InputManager inputManager = this.scene.dga.inputManager;

        this.Play(1, "topInput", "bottomInput");
        Assert.True(inputManager.simultaneousInputActive);

        // After a blank frame, top alone for 7 frames (about 0.117 s) exceeds the 0.1 s
        // simultaneousInputTimeThreshold. Adding bottom then counts as two presses, not one
        // simultaneous one.
        this.Play(1);
        this.Play(7, "topInput");
        this.Play(1, "topInput", "bottomInput");
        Assert.True(inputManager.topInputActive && inputManager.bottomInputActive);
        Assert.False(inputManager.simultaneousInputActive);

        Assert.True(Player.Frame(this.scene.root, frameTime));
        Assert.False(Player.Frame(this.scene.root, frameTime, "Cancel"));
    }

    [Fact]
    public void TitleStartsTheGameOnSubmitAndFades()
    {
        this.Play(30);
        Assert.False(DGA.control.gameStarted);
        Assert.Equal(1f, this.scene.waveFormWrapper.anchorMin.x);
        Assert.Equal(1f, this.scene.title.color.a);

        this.Play(1, "Submit");
        Assert.True(DGA.control.gameStarted);

        this.Play(30);
        Assert.Equal(0f, this.scene.title.color.a, 3);
        Assert.True(this.scene.waveFormWrapper.anchorMin.x < 1f);
    }

    [Fact]
    public void WaveGeneratorDrawsTheHeldInputAndMovesFinishedBlocksToHistory()
    {
        this.Play(3, "topInput");
        Assert.Equal(1, this.scene.wave.childCount);
        Transform block = this.scene.wave.GetChild(0).GetChild(0);
        Assert.Equal(this.scene.waveGenerator.topColor, block.GetComponent<Image>().color);
        Assert.True(((RectTransform)block).sizeDelta.x > 0f);

        // Adding bottom changes the drawn type, which is expected to move the finished top piece
        // to History and start a new one under Wave.
        this.Play(1, "topInput", "bottomInput");
        Assert.Equal(StaticConstants.WaveBlockType.simultaneous, this.scene.waveGenerator.previousWaveBlockType);
        Assert.Equal(1, this.scene.history.childCount);
        Assert.Equal(1, this.scene.wave.childCount);

        this.Play(1);
        Assert.Equal(2, this.scene.history.childCount);
        Assert.Equal(0, this.scene.wave.childCount);
    }

    [Fact]
    public void PatternScrollsAndIsRebuiltPastItsEnd()
    {
        // A simultaneous block puts its second half in Sockets too.
        Assert.Equal(100 + this.SimultaneousBlocks(), this.scene.sockets.childCount);
        GameObject oldBlock = this.scene.waveFormMover.musicPatterns[0].musicBlocks[0].musicBlock;

        this.Play(1, "Submit");
        this.Play(10);
        Assert.True(this.scene.waveFormWrapper.anchorMin.x < 1f);

        // The wrapper's x falls by 0.125 a second from 1 to -2.4.
        this.Play(1700);
        Assert.True(oldBlock == null);
        Assert.False(this.scene.waveFormMover.musicPatterns[0].musicBlocks[0].musicBlock == null);
        Assert.Equal(100 + this.SimultaneousBlocks(), this.scene.sockets.childCount);
        Assert.True(this.scene.waveFormWrapper.anchorMin.x > 0.5f);
    }

    [Fact]
    public void ScoringRewardsTheNearestBlocksTypeAndDrainsLifeToGameOver()
    {
        WaveFormMover waveFormMover = this.scene.waveFormMover;

        // Block 3 is nearest the start line from about 391 to 402 frames after Submit.
        this.Play(1, "Submit");
        this.Play(395);
        int nearest = this.scene.NearestBlock();
        Assert.Equal(3, nearest);

        string[] buttons;
        switch (waveFormMover.musicPatterns[0].musicBlocks[nearest].waveBlockType)
        {
            case StaticConstants.WaveBlockType.top:
                buttons = new[] { "topInput" };
                break;
            case StaticConstants.WaveBlockType.bottom:
                buttons = new[] { "bottomInput" };
                break;
            default:
                buttons = new[] { "topInput", "bottomInput" };
                break;
        }

        // After two frames of holding, the third is expected to add exactly 20 to the score while
        // the same block stays nearest.
        this.Play(2, buttons);
        float score = waveFormMover.playerScore;
        this.Play(1, buttons);
        Assert.Equal(score + 20f, waveFormMover.playerScore);
        Assert.Equal(nearest, this.scene.NearestBlock());

        // After a frame without input, each further frame is expected to drain 0.8 life, 48 a
        // second at 1/60 s, with GameOver still transparent.
        this.Play(1);
        float life = waveFormMover.lifeScore;
        this.Play(1);
        Assert.Equal(life - 0.8f, waveFormMover.lifeScore, 3);
        Assert.Equal(0f, this.scene.gameOver.color.a);

        // At 0.8 a frame, a life of 1 runs out within two frames; the other frames are expected to
        // bring GameOver to alpha 1 and the life text to 0.
        waveFormMover.lifeScore = 1f;
        this.Play(20);
        Assert.Equal("0", waveFormMover.lifeScoreText.text.Trim());
        Assert.Equal(1f, this.scene.gameOver.color.a, 3);
    }

    [Fact]
    public void BackgroundMovesToOneOfItsFadeColours()
    {
        Color[] fadeColors = this.scene.background.GetComponent<VariateBackgroundColor>().fadeColors;

        // After 119 frames, just under 2 s, the colour is expected within 0.01, summed over r, g
        // and b, of one fade colour.
        this.Play(119);
        Color color = this.scene.background.color;
        Assert.Contains(fadeColors, fadeColor =>
            Mathf.Abs(fadeColor.r - color.r) + Mathf.Abs(fadeColor.g - color.g) + Mathf.Abs(fadeColor.b - color.b) < 0.01f);
    }

    [Fact]
    public void SpawnCleanerDestroysDrawnPiecesPastTheLeftEdge()
    {
        this.Play(1, "Submit");
        this.Play(5, "topInput");
        this.Play(1);
        Transform piece = this.scene.history.GetChild(0);

        // The piece starts at the start line, x 320, and scrolls 160 px a second.
        this.Play(100);
        Assert.Equal(1, this.scene.history.childCount);
        Assert.True(piece.position.x > 0f);

        // 130 frames in all is 2.17 s, about 347 px, past 320. That puts x below the SpawnCleaner
        // threshold of 0, so the piece is destroyed.
        this.Play(30);
        Assert.True(piece == null);
        Assert.Equal(0, this.scene.history.childCount);
    }
}
