using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game's scene from standard input. Each line, "[count] [button ...]", holds the named
/// buttons for count frames (1 where no count is given) of 1/60 s each, then prints what the screen
/// shows. The program ends at the end of input, or once Cancel has quit.
/// </summary>
public static class Program
{
    private static readonly string[] buttonNames = { "Submit", "Cancel", "topInput", "bottomInput" };

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Scene scene = new Scene();
        int frame = 0;
        string line;

        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int count;

            if (words.Length > 0 && int.TryParse(words[0], out count))
                words = words.Skip(1).ToArray();
            else
                count = 1;

            string unknown = words.FirstOrDefault(word => !buttonNames.Contains(word));

            if (unknown != null)
            {
                Console.Error.WriteLine("not a button: " + unknown + "; line skipped");
                continue;
            }

            bool running = true;

            for (int i = 0; i < count && running; i++, frame++)
                running = Player.Frame(scene.root, 1f / 60f, words);

            Print(scene, frame);

            if (!running)
                return;
        }
    }

    private static void Print(Scene scene, int frame)
    {
        int nearest = scene.NearestBlock();
        Color background = scene.background.color;

        Console.WriteLine(
            $"frame {frame} time {Time.time:0.000} title {scene.title.color.a:0.00}"
            + $" score {scene.waveFormMover.scoreText.text.Trim()} life {scene.waveFormMover.lifeScoreText.text.Trim()}"
            + $" nearest {nearest} {scene.waveFormMover.musicPatterns[0].musicBlocks[nearest].waveBlockType}"
            + $" drawing {scene.waveGenerator.previousWaveBlockType} history {scene.history.childCount}"
            + $" wrapper {scene.waveFormWrapper.anchorMin.x:0.000} gameover {scene.gameOver.color.a:0.00}"
            + $" background {background.r:0.00} {background.g:0.00} {background.b:0.00}");
    }
}
