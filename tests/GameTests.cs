using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one static scene, so every test stays in this one class, which xunit
// runs one test at a time. Each test starts from scene 0 as the console start builds it.
public class GameTests
{
    readonly Manager manager;

    public GameTests()
    {
        // AddScenes must run before LoadScene. The X and O prefab objects it makes join
        // Engine.objects, and LoadScene clears them, so Marks never counts them.
        Program.AddScenes();
        SceneManager.LoadScene(0);
        manager = Program.Find<Manager>();
    }

    static void Press(params int[] keys)
    {
        foreach (int key in keys)
        {
            // Key 5, for example, becomes Keypad1 + 4, which is Keypad5.
            Input.Press(KeyCode.Keypad1 + (key - 1));
            // The frame releases the key, so the next key in the list is read alone.
            Engine.RunFrame();
        }
    }

    static Vector3[] Marks(string name)
    {
        return Engine.objects.Where(o => o.name == name).Select(o => o.position).ToArray();
    }

    int ScoreOf(int x, int y)
    {
        return manager.childScores.Single(s => s.node.xValue == x && s.node.yValue == y).finalScore;
    }

    [Fact]
    public void KeyPlacesCrossOnFreeCellOnly()
    {
        Press(5);
        Assert.Equal(new[] { new Vector3(1, 1, 1) }, Marks("X"));
        Assert.Equal("cross", AudioSource.played[0]);

        // The object count is taken before the second press on the taken centre. That press must
        // add no object and play no clip.
        int count = Engine.objects.Count;
        Press(5);
        Assert.Equal(count, Engine.objects.Count);
        Assert.Empty(AudioSource.played);
    }

    [Fact]
    public void ComputerAnswersWithNoughtOnSearchedCell()
    {
        Press(5);
        Assert.Equal(new[] { new Vector3(0, 1, 0) }, Marks("O"));
        Assert.Equal(new[] { "cross", "nought" }, AudioSource.played);
    }

    [Theory]
    [InlineData(new[] { 5, 3, 1 }, "Lost again...")]
    [InlineData(new[] { 5, 9, 4, 8, 3 }, "Draw!")]
    public void GameEndsWithResultAndReadsNoMoreKeys(int[] keys, string result)
    {
        Press(keys);
        // As in the console, a frame with no key runs before the result is read.
        Engine.RunFrame();
        Assert.Equal(result, Program.Find<Text>().text);

        int count = Engine.objects.Count;
        Press(1, 2, 3, 4, 5, 6, 7, 8, 9);
        Assert.Equal(count, Engine.objects.Count);
    }

    [Fact]
    public void SearchScoresComputerLineOnePlayerLineMinusOneAndDrawZero()
    {
        Press(5);
        Assert.Equal(0, ScoreOf(0, 0));
        Assert.Equal(-1, ScoreOf(0, 1));

        Press(3, 1);
        Assert.Equal(1, ScoreOf(0, 1));
    }

    [Fact]
    public void BestMoveFallsBackToTopLeftWhenNoCellIsFree()
    {
        // Five crosses and four noughts fill all nine cells, so no child scores remain.
        Press(5, 9, 4, 8, 3);
        Assert.Empty(manager.childScores);
        Node move = manager.BestMove();
        Assert.Equal((0, 0), (move.xValue, move.yValue));
        Assert.Equal(4, Marks("O").Length);
    }

    [Fact]
    public void RestartClearsFinishedGameAndPlaysAgain()
    {
        Press(5, 3, 1);
        Engine.RunFrame();
        Assert.Equal("Lost again...", Program.Find<Text>().text);

        Program.Find<Restart>().LoadGame();
        Engine.RunFrame();
        Assert.Empty(Marks("X"));
        Assert.Empty(Marks("O"));
        Assert.Equal("", Program.Find<Text>().text);

        Press(7);
        // In the fresh scene, key 7 lands at x 0, z 0, the top-left cell.
        Assert.Equal(new[] { new Vector3(0, 1, 0) }, Marks("X"));
        Assert.Single(Marks("O"));
    }
}
