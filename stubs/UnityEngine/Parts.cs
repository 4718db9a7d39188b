// Stands in for the Unity engine: physics parts, input, audio, sprites, logging and gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2? target;

        public Vector2 position => transform.position;

        /// <summary>
        /// Applied in the physics step; a later call in the same step replaces an earlier one.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            target = position;
        }
    }

    /// <summary>
    /// An axis-aligned box centred on its object.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            Engine.ignored.Add((collider1, collider2));
        }
    }

    public enum KeyCode
    {
        Alpha1,
        Alpha2,
        Alpha3,
        Keypad1,
        Keypad2,
        Keypad3,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Joystick1Button1,
        Joystick1Button2,
        Joystick1Button3,
    }

    /// <summary>
    /// Reads the keys held and the axis values that the host sets; an axis never set reads 0.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static void SetKey(KeyCode key, bool down)
        {
            if(down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    /// <summary>
    /// A blank placeholder: a name and a length in seconds, no samples.
    /// </summary>
    public class AudioClip
    {
        public readonly string name;
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Makes no sound: a clip plays until Stop or, unless looped, until its length has passed.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startTime;

        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>
    /// A blank placeholder with a name.
    /// </summary>
    public class Sprite
    {
        public readonly string name;

        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class WaitForFixedUpdate
    {
    }

    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds)
        {
            until = Time.time + seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The editor's drawing stands in as text: each line's colour and both ends.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Console.WriteLine($"line {color} {(Vector2)from} {(Vector2)to}");
        }
    }
}
