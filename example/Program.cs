using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the host's part on the engine stand-in, loads the first scene of the build
/// list or the one named, then reads typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument, the first scene of the build list is started.
        Start(args.Length > 0 ? args[0] : Scenes.buildList[0].name);
        string line;
        while((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start(string scene)
    {
        Engine.buildList = Scenes.buildList;
        Engine.Load(scene);
    }

    public static void Command(string line)
    {
        // Runs of spaces give no empty words. A blank line gives no words at all, so
        // FirstOrDefault is null and the line is reported as not known.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch(words.FirstOrDefault())
            {
                case "hold":
                case "release":
                    // Every key name is parsed before any key changes, so one bad name leaves all
                    // keys as they were. With no key names nothing happens.
                    foreach(KeyCode key in words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray())
                    {
                        Input.SetKey(key, words[0] == "hold");
                    }
                    return;
                case "axis" when words.Length == 3:
                    // The invariant culture makes the decimal point a dot whatever the machine's
                    // locale.
                    Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    return;
                case "click" when words.Length == 2:
                    // Only shown objects count, and the first of them holding a Button wins, since
                    // hidden panels may hold buttons of the same name.
                    Button button = Engine.objects.Where(o => o.activeInHierarchy && o.name == words[1]).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
                    if(button == null)
                    {
                        Console.WriteLine("no button " + words[1] + " is shown");
                    }
                    // A missing button is reported and still returns, so the line is not also
                    // reported as not known.
                    button?.onClick.Invoke();
                    return;
                case "step" when words.Length == 2:
                    // A count of zero or less steps nothing but still prints the status.
                    for(int i = int.Parse(words[1]); i > 0; i--)
                    {
                        Engine.Step();
                    }
                    Status();
                    return;
                case "select" when words.Length == 2 && GameObject.Find(words[1]) != null:
                    Engine.Send(new[] { GameObject.Find(words[1]) }, "OnDrawGizmosSelected");
                    return;
            }
        }
        catch(Exception e) when (e is ArgumentException || e is FormatException)
        {
        }
        // Reached by an unknown command, a wrong word count, or a key, number or axis that fails
        // to parse.
        Console.WriteLine("not known: " + line);
    }

    static void Status()
    {
        Console.WriteLine($"time {Time.time:0.00}, scene {SceneManager.GetActiveScene().name}");
        foreach(GameObject shown in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string[] parts = shown.GetComponents<Component>().Select(Describe).Where(p => p != null).ToArray();
            if(parts.Length > 0)
            {
                Console.WriteLine($"{shown.name} {(Vector2)shown.transform.position}: {string.Join("; ", parts)}");
            }
        }
    }

    static string Describe(Component part)
    {
        // The player and enemy arms must stay ahead of the MonoBehaviour arm, which prints only
        // the type name. Trigger colliders, transforms and any other part give null and are left
        // out.
        return part switch
        {
            PlayerScript p => $"wave {p.GetCurrentWaveType()}, dead {p.isDead()}, batteries {p.BatteryCount()}, facing {p.playerImage.transform.eulerAngles.z}",
            BasicEnemy e => $"{e.GetType().Name} {e.currentActivityState}",
            MonoBehaviour m => m.GetType().Name,
            Collider2D c when !c.isTrigger => "collider " + (c.enabled ? "on" : "off"),
            SpriteRenderer s => $"sprite {s.sprite?.name} " + (s.enabled ? "shown" : "hidden"),
            AudioSource a => $"audio {a.clip?.name} " + (a.isPlaying ? "playing" : "stopped") + (a.loop ? ", looped" : ""),
            Text t => $"text \"{t.text}\"",
            Image i => $"image {i.sprite?.name}, fill {i.fillAmount:0.##}",
            Button => "button",
            _ => null,
        };
    }
}
