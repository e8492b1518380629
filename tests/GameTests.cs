/*
 * Tests the game end to end the way the console host runs it: Program.Start loads the menu and
 * each Program.Step is one frame, with a button number or key names as input. The engine keeps its
 * scenes and objects in static fields, so every test but the last restarts from Start, and the
 * assembly attribute stops tests from running at once. Food is often put on the cell a head
 * reaches next, so that eating falls on a known frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scenes that the start builds, a line a frame, as the program does.
// Random food and walls never fall in row 10 or column 18, so the snakes run there.
public class GameTests
{
    /// <summary>
    /// Start reloads MainMenu and clears the previous test's objects; "1", "2" and "3" click Start,
    /// 2 Players and Quit.
    /// </summary>
    static void Play(string button)
    {
        Program.Start();
        Program.Step(button);
    }

    static (float, float) At(string name)
    {
        var p = GameObject.Find(name).transform.position;
        return (p.x, p.y);
    }

    static void Put(string name, float x, float y)
    {
        GameObject.Find(name).transform.position = new Vector3(x, y);
    }

    static GameObject[] All(string name)
    {
        return Engine.objects.Where(o => o.name == name).ToArray();
    }

    [Fact]
    public void MenuStartsOneOrTwoPlayersOrQuits()
    {
        Play("1");
        Assert.Equal("GameScene", Engine.scene);
        Assert.NotNull(GameObject.Find("head"));
        Assert.Null(GameObject.Find("head_player2"));
        Assert.DoesNotContain("Player 2:", Program.Screen());
        Assert.Single(All("food"));
        Play("2");
        Assert.NotNull(GameObject.Find("head_player2"));
        Assert.Contains("Player 2: 0\n", Program.Screen());
        Play("3");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SpaceStartsTheSnake()
    {
        Play("1");
        Program.Step("");
        Program.Step("");
        Assert.Equal((1, 10), At("head"));
        Assert.Contains("Press space to start", Program.Screen());
        Program.Step("space");
        Assert.DoesNotContain("Press space to start", Program.Screen());
        Program.Step("");
        Assert.Equal((2, 10), At("head"));
        Program.Step("space");
        Assert.Equal((3, 10), At("head"));
    }

    [Fact]
    public void ArrowsAndWasdSteerButNeverReverse()
    {
        Play("2");
        Put("food", 10, 10);
        Program.Step("space");
        Program.Step("");
        // Each snake is offered its reverse, left for player 1 moving right and d for player 2
        // moving left; the expected cells show both keep going, 2 to 3 and 17 to 16.
        Program.Step("left d");
        Assert.Equal((3, 10), At("head"));
        Assert.Equal((16, 1), At("head_player2"));
        Program.Step("down w");
        Assert.Equal((3, 9), At("head"));
        Assert.Equal((16, 2), At("head_player2"));
    }

    [Fact]
    public void Player1EatsAndWallsGrowEveryThirdFood()
    {
        Play("1");
        Program.Step("space");
        // These are wall totals after each food, with steps of 1, 1, 1 and then 2, 2, 2 from the
        // fourth food on.
        int[] walls = { 1, 2, 3, 5, 7, 9 };
        for(int n = 1; n <= 6; n++)
        {
            var food = GameObject.Find("food");
            // After the space frame the head moves one cell a frame along row 10 from x 1, so food
            // at x n + 1 is eaten in this frame.
            Put("food", n + 1, 10);
            Program.Step("");
            Assert.Contains("Player 1: " + n + "\n", Program.Screen());
            Assert.Equal(walls[n - 1], All("wall").Length);
            Assert.Equal(n - 1, All("tail").Length);
            Assert.NotSame(food, Assert.Single(All("food")));
        }
        Program.Step("");
        Program.Step("");
        // After six foods the head is at (7, 10), and two frames later it is at (9, 10), with the
        // six tails filling x 3 to 8 behind it.
        Assert.Equal(new float[] { 3, 4, 5, 6, 7, 8 }, All("tail").Select(t => t.transform.position.x).OrderBy(x => x));
    }

    [Fact]
    public void Player2EatsTheSameWay()
    {
        Play("2");
        Put("food", 18, 3);
        // w turns player 2 up from (18, 1); the next two frames reach (18, 2) and then the food at
        // (18, 3), and one more frame leaves a tail on that cell.
        Program.Step("space w");
        Program.Step("");
        Program.Step("");
        Assert.Contains("Player 1: 0\nPlayer 2: 1\n", Program.Screen());
        Assert.Single(All("wall"));
        Assert.NotEqual((18, 3), At("food"));
        Program.Step("");
        Assert.Equal((18, 3), (All("tail")[0].transform.position.x, All("tail")[0].transform.position.y));
    }

    // Both heads and the food are in a row of four cells where all walls fall: a wall must take the free cells.
    [Theory]
    [InlineData("head")]
    [InlineData("head_player2")]
    public void WallsMissTheFoodAndTheHeads(string eater)
    {
        Play("2");
        Put("head_player2", 2, 10);
        // low and high have no Collider2D, so they are neither drawn nor touched; only their
        // positions serve as the borders.
        var low = new GameObject("low").transform;
        low.position = new Vector3(0, 9);
        var high = new GameObject("high").transform;
        high.position = new Vector3(6, 12);
        foreach(dynamic snake in new object[] { GameObject.Find("head").GetComponent<Snake>(), GameObject.Find("head_player2").GetComponent<Snake_player2>() })
        {
            snake.borderLeft = snake.borderBottom = low;
            snake.borderRight = snake.borderTop = high;
        }
        for(int n = 0; n < 6; n++)
        {
            Put("food", At(eater).Item1, 10);
            Program.Step("");
            var taken = new[] { At("food"), At("head"), At("head_player2") };
            Assert.DoesNotContain(All("wall"), w => taken.Contains((w.transform.position.x, w.transform.position.y)));
        }
        // Six foods gave 9 walls in Player1EatsAndWallsGrowEveryThirdFood, so at least that many
        // are expected here too.
        Assert.True(All("wall").Length >= 9);
    }

    /// <summary>
    /// A high score of 0 is raised to the one point scored, a high score of 5 stays, and a
    /// two-player game leaves it at 0.
    /// </summary>
    [Theory]
    [InlineData("1", 0, 1)]
    [InlineData("1", 5, 5)]
    [InlineData("2", 0, 0)]
    public void Player1HitsABorder(string button, int highscore, int raised)
    {
        Play(button);
        // This is set after Play because PlayerPrefs keeps its values in a file across runs.
        PlayerPrefs.SetInt("highscore", highscore);
        Put("food", 2, 10);
        Program.Step("space");
        Program.Step("");
        // After eating at (2, 10), the head turns up into (2, 11), which is a top border cell.
        Program.Step("up");
        Assert.Equal("EndScene", Engine.scene);
        Assert.Equal(1, PlayerPrefs.GetInt("score1"));
        Assert.Equal(raised, PlayerPrefs.GetInt("highscore"));
    }

    [Fact]
    public void Player2DiesAndBothScoresAreSaved()
    {
        Play("2");
        Put("food", 18, 2);
        Program.Step("space w");
        Program.Step("");
        Put("food", 3, 10);
        Program.Step("");
        Put("food", 4, 10);
        Program.Step("");
        // By now player 2 has eaten at (18, 2) and reached (18, 4), and player 1 has eaten at (3,
        // 10) and (4, 10); d turns player 2 right into the border at x 19.
        Program.Step("d");
        Assert.Equal("EndScene", Engine.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("score1"));
        Assert.Equal(1, PlayerPrefs.GetInt("score2"));
    }

    [Theory]
    [InlineData(1, 3, 0, "Score: 3\nHigh score: 7\n")]
    [InlineData(2, 3, 1, "Player 1 wins!\n")]
    [InlineData(2, 1, 3, "Player 2 wins!\n")]
    [InlineData(2, 2, 2, "Draw!\n")]
    public void EndSceneShowsTheScoreOrTheWinner(int players, int score1, int score2, string shown)
    {
        Program.Start();
        PlayerPrefs.SetInt("players", players);
        PlayerPrefs.SetInt("score1", score1);
        PlayerPrefs.SetInt("score2", score2);
        PlayerPrefs.SetInt("highscore", 7);
        // EndScene is loaded directly once the prefs are set; since the whole screen must match,
        // the Texts that are not expected must be inactive.
        Engine.Load("EndScene");
        Assert.Equal(shown, Program.Screen());
    }

    [Fact]
    public void SpawnFoodPutsOneFoodInsideTheBorders()
    {
        // The test builds a scene of its own with just a SpawnFood and borders where GameScene has
        // them: top at y 11, right at x 19, and left and bottom at the origin.
        Engine.scenes["Food"] = () =>
        {
            var spawn = new GameObject("spawn").AddComponent<SpawnFood>();
            spawn.foodPrefab = new GameObject("food", true);
            spawn.borderTop = new GameObject("top").transform;
            spawn.borderTop.position = new Vector3(0, 11);
            spawn.borderBottom = new GameObject("bottom").transform;
            spawn.borderLeft = new GameObject("left").transform;
            spawn.borderRight = new GameObject("right").transform;
            spawn.borderRight.position = new Vector3(19, 0);
        };
        // No frame runs, so the food must appear during Awake or Start; the asserted ranges are
        // the cells inside those borders.
        Engine.Load("Food");
        var food = Assert.Single(All("food")).transform.position;
        Assert.InRange(food.x, 1, 18);
        Assert.InRange(food.y, 1, 10);
    }
}
