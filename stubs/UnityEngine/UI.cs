// Stands in for the Unity engine: the UI parts that the scripts use.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public enum Type
        {
            Simple,
            Filled,
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
        }

        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// What a scene wires to the button, run in order on a click.
        /// </summary>
        public class ButtonClickedEvent
        {
            event Action listeners;

            public void AddListener(Action call)
            {
                listeners += call;
            }

            public void Invoke()
            {
                listeners?.Invoke();
            }
        }
    }
}
