using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list, each scene made in code as the engine's scene files would hold it: the real
/// scripts, blank named placeholders for sprites and clips, and buttons wired to the scripts.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Main starts the first entry when no scene is named. The teleporter's NextLevelName must
    /// match one of these names.
    /// </summary>
    public static readonly (string name, Action build)[] buildList =
    {
        ("TitleScreen", TitleScreen),
        ("InstructionScreen", InstructionScreen),
        ("Level1", Level1),
        ("CreditsScene", CreditsScene),
    };

    /// <summary>
    /// SetParent keeps the world position, so the local position is set after parenting and x, y
    /// are relative to the parent. For example, Credits at (0, -800) under CreditsCanvas at (400,
    /// 300) sits at (400, -500).
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged")
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static Button MakeButton(string name, Transform parent, Action onClick)
    {
        // The button sits at its parent's position and is hidden with it, which is what lets click
        // skip the buttons of hidden panels.
        Button button = Make(name, 0, 0, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static void TitleScreen()
    {
        MainMenuScript menu = Make("MainMenu").AddComponent<MainMenuScript>();
        MakeButton("Instructions", null, menu.LoadInstructionScreen);
        MakeButton("Credits", null, menu.LoadCreditsScreen);
    }

    static void InstructionScreen()
    {
        InstructionsScript script = Make("Instructions").AddComponent<InstructionsScript>();
        script.instructions = new GameObject[3];
        for(int i = 0; i < 3; i++)
        {
            GameObject panel = Make("Panel" + (i + 1));
            panel.AddComponent<Image>().sprite = new Sprite("Instructions" + (i + 1));
            // Every panel's buttons share the names Previous and Next. The first panel has no
            // Previous and the last no Next.
            if(i > 0)
            {
                MakeButton("Previous", panel.transform, script.DisplayPreviousIntruction);
            }
            if(i < 2)
            {
                MakeButton("Next", panel.transform, script.DisplayNextIntruction);
            }
            script.instructions[i] = panel;
        }
        // Play goes on the third panel only, once the loop has filled the array.
        MakeButton("Play", script.instructions[2].transform, script.LoadLevel1);
    }

    /// <summary>
    /// A corridor to the right: Sin, Square and Triangle walls at x 3, 6 and 9, the batteries
    /// between them at 4.5 and 7.5, the teleporter at 12. The enemies keep off it: the Sin enemy
    /// far up left, the Square enemy's loop below, the Triangle enemy's backtrack above.
    /// </summary>
    static void Level1()
    {
        GameObject player = Make("Player", 0, 0, null, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<AudioSource>();
        PlayerScript playerScript = player.AddComponent<PlayerScript>();
        playerScript.waveChangeSound = new AudioClip("WaveChange", 0.5f);
        playerScript.deathSound = new AudioClip("Death", 1);
        playerScript.waveMusic = new[] { new AudioClip("SinMusic", 60), new AudioClip("SquareMusic", 60), new AudioClip("TriangleMusic", 60) };
        // The player's facing is read from this child's z angle.
        playerScript.playerImage = Make("PlayerImage", 0, 0, player.transform);
        playerScript.playerImage.AddComponent<SpriteRenderer>().sprite = new Sprite("Player");

        Wall<SinWallScript>(GlobalEnums.WaveTypes.Sin, 3);
        Wall<SquareWallScript>(GlobalEnums.WaveTypes.Square, 6);
        Wall<TriangleWallScript>(GlobalEnums.WaveTypes.Triangle, 9);
        // No nodes are given, so the Sin enemy gets an empty path.
        Enemy<SinEnemyScript>("SinEnemy", -12, 8, GlobalEnums.NodeMovementType.Loop);
        // Each path's first node is the enemy's starting place.
        Enemy<SquareEnemyScript>("SquareEnemy", 4, -6, GlobalEnums.NodeMovementType.Loop, 4, -6, 8, -6, 6, -9);
        Enemy<TriangleEnemyScript>("TriangleEnemy", 7, 6, GlobalEnums.NodeMovementType.BacktrackF, 7, 6, 9, 6, 11, 6);
        Battery("Battery1", 4.5f);
        Battery("Battery2", 7.5f);

        GameObject teleporter = Make("Teleporter", 12, 0);
        teleporter.AddComponent<SpriteRenderer>();
        // A trigger, so the player can walk into it.
        teleporter.AddComponent<Collider2D>().isTrigger = true;
        teleporter.AddComponent<AudioSource>();
        TeleporterScript teleporterScript = teleporter.AddComponent<TeleporterScript>();
        teleporterScript.openSprite = new Sprite("TeleporterOpen");
        teleporterScript.closedSprite = new Sprite("TeleporterClosed");
        teleporterScript.winSong = new AudioClip("WinSong", 2);
        teleporterScript.NextLevelName = "CreditsScene";

        GameObject canvas = Make("Canvas", 0, 0, null, "Canvas");
        UIManagerScript ui = canvas.AddComponent<UIManagerScript>();
        ui.waveType = Make("WaveType", 0, 0, canvas.transform).AddComponent<Text>();
        ui.startButton = MakeButton("Start", canvas.transform, ui.StartGame);
        ui.replayButton = MakeButton("Replay", canvas.transform, ui.ReplayGame);
        ui.fillingBattery = Make("FillingBattery", 0, 0, canvas.transform).AddComponent<Image>();
        ui.fillingBattery.sprite = new Sprite("BatteryLevel");
        ui.sineWaves = Frames("SinWave");
        ui.squareWaves = Frames("SquareWave");
        ui.triangleWaves = Frames("TriangleWave");
        ui.monitorImage = Make("Monitor", 0, 0, canvas.transform).AddComponent<Image>();
        // The monitor starts on the first Sin frame.
        ui.monitorImage.sprite = ui.sineWaves[0];
        GameObject icon = Make("BatteryIcon", 0, 0, canvas.transform);
        icon.AddComponent<Image>().sprite = new Sprite("BatteryIcon");
        icon.AddComponent<BatteryFillScript>();
    }

    static void Wall<T>(GlobalEnums.WaveTypes wave, float x) where T : BasicWall, new()
    {
        // The wave's enum name gives the object and sprite names. For example, Square gives
        // SquareWall, SquareWallOpen and SquareWallClosed, which the tests look up.
        GameObject wall = Make(wave + "Wall", x, 0, null, "Wall");
        wall.AddComponent<SpriteRenderer>();
        wall.AddComponent<Collider2D>();
        T script = wall.AddComponent<T>();
        script.waveType = wave;
        script.wallSpriteOpen = new Sprite(wave + "WallOpen");
        script.wallSpriteClosen = new Sprite(wave + "WallClosed");
    }

    /// <summary>
    /// The solid collider comes first; the 5 by 5 trigger after it is the detection range. The
    /// nodes are given as x, y pairs.
    /// </summary>
    static void Enemy<T>(string name, float x, float y, GlobalEnums.NodeMovementType order, params float[] nodes) where T : BasicEnemy, new()
    {
        GameObject enemy = Make(name, x, y, null, "Enemy");
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Collider2D>();
        // GetComponent<Collider2D> returns the first collider added, so this order keeps the solid
        // one as the one found.
        Collider2D range = enemy.AddComponent<Collider2D>();
        range.size = new Vector2(5, 5);
        range.isTrigger = true;
        T script = enemy.AddComponent<T>();
        script.nodeMovementType = order;
        // Integer division pairs the floats: six give 3 nodes, none give an empty array, and an
        // odd last float is dropped.
        script.pathNodes = new GameObject[nodes.Length / 2];
        for(int i = 0; i < script.pathNodes.Length; i++)
        {
            // Nodes are root objects, not children, so they stay put while the enemy moves.
            script.pathNodes[i] = Make(name + "Node" + i, nodes[2 * i], nodes[2 * i + 1]);
        }
    }

    static void Battery(string name, float x)
    {
        GameObject battery = Make(name, x, 0, null, "Battery");
        battery.AddComponent<SpriteRenderer>().sprite = new Sprite("Battery");
        // A trigger, so the player picks it up by passing over it.
        battery.AddComponent<Collider2D>().isTrigger = true;
        battery.AddComponent<AudioSource>();
        battery.AddComponent<BatteryScript>().pickupSound = new AudioClip("Pickup", 0.5f);
    }

    static Sprite[] Frames(string name)
    {
        // For example, SinWave gives SinWave0, SinWave1 and SinWave2.
        return new[] { new Sprite(name + 0), new Sprite(name + 1), new Sprite(name + 2) };
    }

    static void CreditsScene()
    {
        GameObject credits = Make("Credits", 0, -800, Make("CreditsCanvas", 400, 300).transform);
        credits.AddComponent<Text>().text = "Thanks for playing";
        credits.AddComponent<CreditMovementScript>();
    }
}
