/*
 * Plays the game's scenes frame by frame from text commands and checks what the player would see
 * and hear. Each test calls Load to clear input and start a scene, then sends commands through Do:
 * "step N" advances frames, "hold"/"release" press keys, "axis" sets a stick, "click" presses a
 * button and "select" draws gizmos. Assertions read objects back by name through the small helpers
 * and the active scene's name. Movement numbers follow from the player covering 0.1 units a step:
 * ten steps of a held arrow move him one unit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays the scenes as the start builds them, through its typed commands. The engine
/// stand-in is static, so the tests share one class and run one at a time.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Clears every key and both stick axes before starting the scene, so a key held at the end of
    /// one test cannot move or switch the player in the next.
    /// </summary>
    static void Load(string scene)
    {
        foreach(KeyCode key in Enum.GetValues<KeyCode>())
        {
            Input.SetKey(key, false);
        }
        Input.SetAxis("HorizontalC", 0);
        Input.SetAxis("VerticalC", 0);
        Program.Start(scene);
    }

    /// <summary>
    /// Commands run in order, each one completing before the next, so "hold X", "step 10" holds X
    /// through all ten frames.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach(string command in commands)
        {
            Program.Command(command);
        }
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static string Scene => SceneManager.GetActiveScene().name;
    static PlayerScript Player => Get<PlayerScript>("Player");

    /// <summary>
    /// Measures only x and y, so depth is ignored: an offset of (3, 4, 9) gives 5.
    /// </summary>
    static float Distance(string from, string to)
    {
        Vector3 offset = At(from) - At(to);
        return MathF.Sqrt(offset.x * offset.x + offset.y * offset.y);
    }

    /// <summary>
    /// The single step after moving lets triggers, pickups and range checks react to the new
    /// position before the caller asserts anything.
    /// </summary>
    static void Teleport(Vector3 to)
    {
        GameObject.Find("Player").transform.position = to;
        Do("step 1");
    }

    /// <summary>
    /// Compares to three decimal places, which absorbs float drift from adding 0.1 every frame.
    /// </summary>
    static void AssertPlayerAt(float x, float y)
    {
        Assert.Equal(x, At("Player").x, 3);
        Assert.Equal(y, At("Player").y, 3);
    }

    [Fact]
    public void TitleButtonsOpenInstructionsAndCredits()
    {
        Load("TitleScreen");
        Do("click Instructions", "step 1");
        Assert.Equal("InstructionScreen", Scene);
        Load("TitleScreen");
        Do("click Credits", "step 1");
        Assert.Equal("CreditsScene", Scene);
    }

    [Fact]
    public void InstructionPanelsStepAndPlayLoadsLevel1()
    {
        Load("InstructionScreen");
        // Lists the names of the active objects whose names begin with "Panel", so each assertion
        // also proves that only one panel is showing.
        Func<string[]> shown = () => Engine.objects.Where(o => o.activeInHierarchy && o.name.StartsWith("Panel")).Select(o => o.name).ToArray();
        Assert.Equal(new[] { "Panel1" }, shown());
        Do("click Next", "click Next");
        Assert.Equal(new[] { "Panel3" }, shown());
        Do("click Previous");
        Assert.Equal(new[] { "Panel2" }, shown());
        Do("click Next", "click Play", "step 1");
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void CreditsScrollToTheMirroredHeightThenTheTitleLoads()
    {
        Load("CreditsScene");
        // After 100 steps the text sits at y -500. It is still on screen after 530 steps, and the
        // title has loaded by 540.
        Do("step 100");
        Assert.Equal(-500, GameObject.Find("Credits").transform.localPosition.y, 2);
        Do("step 430");
        Assert.Equal("CreditsScene", Scene);
        Do("step 10");
        Assert.Equal("TitleScreen", Scene);
    }

    [Fact]
    public void StartGameUnpausesThePlayerAndEnemiesAndHidesTheButton()
    {
        Load("Level1");
        // Pauses directly so the test can show that neither the held arrow nor the enemies move
        // until Start is clicked.
        Get<UIManagerScript>("Canvas").PauseGame();
        Vector3 square = At("SquareEnemy"), triangle = At("TriangleEnemy");
        Do("hold RightArrow", "step 5");
        AssertPlayerAt(0, 0);
        Assert.Equal(square, At("SquareEnemy"));
        Assert.Equal(triangle, At("TriangleEnemy"));
        Do("click Start", "step 5");
        AssertPlayerAt(0.5f, 0);
        Assert.NotEqual(square, At("SquareEnemy"));
        Assert.NotEqual(triangle, At("TriangleEnemy"));
        Assert.Null(GameObject.Find("Start"));
    }

    [Fact]
    public void ArrowsMoveAndTurnThePlayerTheLastArrowWinsAndTheStickMovesHim()
    {
        Load("Level1");
        // Reads the image's z rotation, so right is 0, up 90, left 180 and down -90.
        Func<float> facing = () => Player.playerImage.transform.eulerAngles.z;
        Do("hold LeftArrow", "step 10");
        AssertPlayerAt(-1, 0);
        Assert.Equal(180, facing());
        // Right is pressed while Left is still held, yet the player goes from -1 back to 0: the
        // later arrow decides the direction.
        Do("hold RightArrow", "step 10", "release LeftArrow");
        AssertPlayerAt(0, 0);
        Assert.Equal(0, facing());
        Do("hold UpArrow", "step 10", "release RightArrow");
        AssertPlayerAt(0, 1);
        Assert.Equal(90, facing());
        // One release command can name several keys.
        Do("hold DownArrow", "step 10", "release UpArrow DownArrow");
        AssertPlayerAt(0, 0);
        Assert.Equal(-90, facing());
        // A positive VerticalC value moves the player down: 0.8 for ten steps lands at y -0.8.
        Do("axis VerticalC 0.8", "step 10");
        AssertPlayerAt(0, -0.8f);
    }

    [Fact]
    public void WaveKeysKeypadAndPadButtonsSwitchWavesThenTheWaveMusicLoops()
    {
        Load("Level1");
        // Two, Three and One switch to Square, Triangle and Sin. The switch sound plays once
        // before the wave's own music takes over.
        Do("step 30", "hold Alpha2", "step 1");
        Assert.Equal(GlobalEnums.WaveTypes.Square, Player.GetCurrentWaveType());
        AudioSource audio = Get<AudioSource>("Player");
        Assert.Equal("WaveChange", audio.clip.name);
        Assert.True(audio.isPlaying && !audio.loop);
        Do("step 30");
        // The clip must stay SquareMusic on every one of these frames, not just on the last.
        for(int step = 0; step < 10; step++)
        {
            Assert.Equal("SquareMusic", audio.clip.name);
            Do("step 1");
        }
        Assert.True(audio.isPlaying && audio.loop);
        Do("release Alpha2");
        // Each key is held ten steps and then released, so the next key in the table starts from a
        // clear key state.
        foreach((string key, GlobalEnums.WaveTypes wave) in new[]
        {
            ("Alpha3", GlobalEnums.WaveTypes.Triangle), ("Alpha1", GlobalEnums.WaveTypes.Sin),
            ("Keypad2", GlobalEnums.WaveTypes.Square), ("Keypad3", GlobalEnums.WaveTypes.Triangle), ("Keypad1", GlobalEnums.WaveTypes.Sin),
            ("Joystick1Button3", GlobalEnums.WaveTypes.Square), ("Joystick1Button1", GlobalEnums.WaveTypes.Triangle), ("Joystick1Button2", GlobalEnums.WaveTypes.Sin),
        })
        {
            Do("hold " + key, "step 10", "release " + key);
            Assert.Equal(wave, Player.GetCurrentWaveType());
        }
    }

    [Fact]
    public void ASecondWaveKeyWithinTheDelayAndASmallStickAreIgnored()
    {
        Load("Level1");
        // Three is pressed one frame after Two. Five steps later the wave is still Square, but
        // after ten it has become Triangle.
        Do("step 10", "hold Alpha2", "step 1", "release Alpha2", "hold Alpha3", "step 5");
        Assert.Equal(GlobalEnums.WaveTypes.Square, Player.GetCurrentWaveType());
        Do("step 5", "release Alpha3");
        Assert.Equal(GlobalEnums.WaveTypes.Triangle, Player.GetCurrentWaveType());
        Do("step 20");
        Assert.Equal("WaveChange", Get<AudioSource>("Player").clip.name);
        // Each component is 0.56, less than the 0.8 that moved the player earlier, and after ten
        // steps he is still at the origin.
        Do("axis HorizontalC 0.56", "axis VerticalC -0.56", "step 10");
        AssertPlayerAt(0, 0);
    }

    /// <summary>
    /// An open wall has its collider off and shows its open sprite, so "Sin" expects SinWallOpen
    /// with the collider disabled.
    /// </summary>
    static void AssertWall(string wave, bool open)
    {
        Assert.Equal(!open, Get<Collider2D>(wave + "Wall").enabled);
        Assert.Equal(wave + (open ? "WallOpen" : "WallClosed"), Get<SpriteRenderer>(wave + "Wall").sprite.name);
    }

    [Fact]
    public void OnlyTheWallOfThePlayersWaveIsOpen()
    {
        Load("Level1");
        // The player starts on Sin, so after one frame only the Sin wall is open.
        Do("step 1");
        AssertWall("Sin", true);
        AssertWall("Square", false);
        AssertWall("Triangle", false);
        Do("hold Alpha3", "step 10");
        AssertWall("Sin", false);
        AssertWall("Triangle", true);
    }

    [Fact]
    public void EnemiesSleepOnTheirWavePatrolOtherwiseAndChaseInRangeOrWithoutNodes()
    {
        Load("Level1");
        Vector3 sin = At("SinEnemy"), square = At("SquareEnemy");
        // On Sin the Sin enemy stays put while the Square enemy patrols. After switching to Square
        // the roles swap, and the Sin enemy closes one unit in ten steps.
        Do("step 10");
        Assert.Equal(sin, At("SinEnemy"));
        Assert.NotEqual(square, At("SquareEnemy"));
        Do("hold Alpha2", "step 1", "release Alpha2");
        square = At("SquareEnemy");
        float distance = Distance("SinEnemy", "Player");
        Do("step 10");
        Assert.Equal(square, At("SquareEnemy"));
        Assert.Equal(distance - 1, Distance("SinEnemy", "Player"), 2);

        Vector3 triangle = At("TriangleEnemy");
        // An offset of (1.5, 1.5) from the Triangle enemy is enough to alert it, and within three
        // steps it moves up toward the player.
        Teleport(triangle + new Vector3(1.5f, 1.5f));
        Assert.Equal(GlobalEnums.ActivityState.Alerted, Get<BasicEnemy>("TriangleEnemy").currentActivityState);
        Do("step 3");
        Assert.True(At("TriangleEnemy").y > triangle.y);
    }

    [Fact]
    public void PatrolsLoopBackToNodeZeroOrBacktrackAtTheEnds()
    {
        Load("Level1");
        // Records, for each patrolling enemy, the order of path nodes it comes within 0.6 units of
        // on both axes.
        Dictionary<string, List<int>> visits = new Dictionary<string, List<int>> { ["SquareEnemy"] = new List<int>(), ["TriangleEnemy"] = new List<int>() };
        for(int frame = 0; frame < 400; frame++)
        {
            Engine.Step();
            foreach((string name, List<int> visited) in visits)
            {
                GameObject[] nodes = Get<BasicEnemy>(name).pathNodes;
                // Two moves a frame: an enemy may turn at a node and leave its half unit by the frame's end.
                int near = Array.FindIndex(nodes, n => Mathf.Abs(n.transform.position.x - At(name).x) < .6f && Mathf.Abs(n.transform.position.y - At(name).y) < .6f);
                // A node counts only when it differs from the last one recorded, so lingering near
                // a node across frames adds it once.
                if(near >= 0 && (visited.Count == 0 || visited[^1] != near))
                {
                    visited.Add(near);
                }
            }
        }
        // The Square path goes 0, 1, 2 and back to 0. The Triangle path backtracks: 0, 1, 2, 1, 0.
        Assert.Equal(new[] { 0, 1, 2, 0, 1 }, visits["SquareEnemy"].Take(5));
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1 }, visits["TriangleEnemy"].Take(6));
    }

    [Fact]
    public void LeavingTheRangeSendsAnEnemyBackToItsNearestNode()
    {
        Load("Level1");
        // Switching to Square puts the Square enemy to sleep so it stays still while the test
        // moves the player.
        Do("step 15", "hold Alpha2", "step 10", "release Alpha2");
        Vector3 square = At("SquareEnemy");
        Teleport(square + new Vector3(2, 0));
        Assert.Equal(GlobalEnums.ActivityState.Alerted, Get<BasicEnemy>("SquareEnemy").currentActivityState);
        // Moving back to the origin takes the player out of range, and the enemy drops from
        // Alerted to Cautious.
        Teleport(new Vector3(0, 0));
        Assert.Equal(GlobalEnums.ActivityState.Cautious, Get<BasicEnemy>("SquareEnemy").currentActivityState);
        // Switching to Sin wakes the Square enemy, which heads left toward the nearest node on its
        // path.
        Do("hold Alpha1", "step 5");
        Assert.True(At("SquareEnemy").x < square.x);
    }

    [Fact]
    public void AClosedWallKillsThePlayerThenReplayReloadsTheLevel()
    {
        Load("Level1");
        // Holding right for 45 steps takes the player to x 4.5. Switching to Triangle closes the
        // Sin wall he is standing in, and he dies.
        Do("hold RightArrow", "step 45", "hold Alpha3", "step 15", "release Alpha3");
        Assert.True(Player.isDead());
        float x = At("Player").x;
        // The arrow is still held, yet x does not change: a dead player ignores input.
        Do("step 25", "release RightArrow");
        Assert.Equal(x, At("Player").x);
        Assert.Equal("Death", Get<AudioSource>("Player").clip.name);
        Assert.True(Get<AudioSource>("Player").isPlaying);
        // Replay reloads Level1, which puts a living player back at the origin and removes the
        // Replay button.
        Do("click Replay", "step 1");
        Assert.Equal("Level1", Scene);
        Assert.False(Player.isDead());
        AssertPlayerAt(0, 0);
        Assert.Null(GameObject.Find("Replay"));
    }

    [Fact]
    public void AnEnemyKillsThePlayerAndPausedEnemiesStandStill()
    {
        Load("Level1");
        // On Square the Square enemy sleeps. The Triangle enemy, on its own wave, reaches the
        // player in ten steps.
        Do("hold Alpha2", "step 10", "release Alpha2");
        Teleport(At("TriangleEnemy") + new Vector3(1.5f, 1.5f));
        Do("step 10");
        Assert.True(Player.isDead());
        Vector3 sin = At("SinEnemy"), triangle = At("TriangleEnemy");
        Do("step 10");
        Assert.Equal(sin, At("SinEnemy"));
        Assert.Equal(triangle, At("TriangleEnemy"));
    }

    [Fact]
    public void ABatteryCountsOnceAndFillsTheUIBattery()
    {
        Load("Level1");
        // One of the two batteries in the level gives a fill of 0.5.
        Do("hold RightArrow", "step 45", "release RightArrow");
        Assert.Equal(1, Player.BatteryCount());
        Assert.False(Get<SpriteRenderer>("Battery1").enabled);
        Assert.Equal("Pickup", Get<AudioSource>("Battery1").clip.name);
        Assert.True(Get<AudioSource>("Battery1").isPlaying);
        Assert.Equal(0.5f, Get<Image>("FillingBattery").fillAmount);
        // Walking away and back over the same spot leaves the count at 1.
        Do("hold LeftArrow", "step 20", "release LeftArrow", "hold RightArrow", "step 20");
        Assert.Equal(1, Player.BatteryCount());
    }

    [Fact]
    public void TheBatteryIconFillsVerticallyToItsPercentage()
    {
        Load("Level1");
        // Percent 40 becomes a fill amount of 0.4 one frame later.
        Get<BatteryFillScript>("BatteryIcon").percentFull = 40;
        Do("step 1");
        Image icon = Get<Image>("BatteryIcon");
        Assert.Equal(0.4f, icon.fillAmount);
        Assert.Equal(Image.FillMethod.Vertical, icon.fillMethod);
        Assert.Equal(Image.Type.Filled, icon.type);
    }

    [Fact]
    public void TheTeleporterOpensWithEveryBatteryThenPlaysTheWinSongAndLoadsTheNextLevel()
    {
        Load("Level1");
        // With one battery collected, the teleporter stays closed and silent.
        Teleport(At("Battery1"));
        Teleport(At("Teleporter"));
        Do("step 5");
        Assert.Equal("TeleporterClosed", Get<SpriteRenderer>("Teleporter").sprite.name);
        Assert.False(Get<AudioSource>("Teleporter").isPlaying);
        Teleport(At("Battery2"));
        Assert.Equal("TeleporterOpen", Get<SpriteRenderer>("Teleporter").sprite.name);
        // Switching to Square before teleporting gives the win song, and the held arrow then
        // cannot move the player from (12, 0).
        Do("hold Alpha2", "step 1", "release Alpha2");
        Teleport(At("Teleporter"));
        Assert.Equal("WinSong", Get<AudioSource>("Teleporter").clip.name);
        Do("hold UpArrow", "step 140");
        AssertPlayerAt(12, 0);
        Assert.False(Get<AudioSource>("Player").isPlaying);
        Assert.Equal("Level1", Scene);
        // The level is still loaded 140 steps after the song begins, and the credits have loaded
        // 20 steps later.
        Do("step 20");
        Assert.Equal("CreditsScene", Scene);
    }

    [Fact]
    public void TheUINamesTheWaveAndAnimatesItsFrames()
    {
        Load("Level1");
        Image monitor = Get<Image>("Monitor");
        // The Sin frames advance every 25 steps, going 1, 2 and back to 0.
        Do("step 30");
        Assert.Equal("Sin", Get<Text>("WaveType").text);
        Assert.Equal("SinWave1", monitor.sprite.name);
        Do("step 25");
        Assert.Equal("SinWave2", monitor.sprite.name);
        Do("step 25");
        Assert.Equal("SinWave0", monitor.sprite.name);
        Do("hold Alpha3", "step 30");
        Assert.Equal("Triangle", Get<Text>("WaveType").text);
        Assert.StartsWith("TriangleWave", monitor.sprite.name);
    }

    static string[] Gizmo(string enemy)
    {
        // Captures what "select" writes to the console, one drawn line per output line, and then
        // restores the console.
        TextWriter console = Console.Out;
        StringWriter drawn = new StringWriter();
        Console.SetOut(drawn);
        Do("select " + enemy);
        Console.SetOut(console);
        return drawn.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void ASelectedEnemyDrawsItsPathInItsWavesColour()
    {
        Load("Level1");
        // Square's three edges close the loop back to node 0. Triangle's four edges retrace its
        // path. Sin has no nodes and draws nothing.
        Assert.Equal(new[]
        {
            "line RGBA(1, 1, 0, 1) (4.00, -6.00) (8.00, -6.00)",
            "line RGBA(1, 1, 0, 1) (8.00, -6.00) (6.00, -9.00)",
            "line RGBA(1, 1, 0, 1) (6.00, -9.00) (4.00, -6.00)",
        }, Gizmo("SquareEnemy"));
        Assert.Equal(new[]
        {
            "line RGBA(0, 0, 1, 1) (7.00, 6.00) (9.00, 6.00)",
            "line RGBA(0, 0, 1, 1) (9.00, 6.00) (11.00, 6.00)",
            "line RGBA(0, 0, 1, 1) (11.00, 6.00) (9.00, 6.00)",
            "line RGBA(0, 0, 1, 1) (9.00, 6.00) (7.00, 6.00)",
        }, Gizmo("TriangleEnemy"));
        Assert.Empty(Gizmo("SinEnemy"));
        // The gizmo colour is red once selection has finished.
        Assert.Equal(Color.red, Gizmos.color);
    }
}
