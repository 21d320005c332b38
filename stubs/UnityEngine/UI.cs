// Stand-in for the Unity engine: the UI components that the game's scripts and the example use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    /// <summary>What a player's click or change calls, as Unity's onClick and onValueChanged do.</summary>
    public class Selectable : Behaviour
    {
        public Action onChange;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float current;
        public float value { get => current; set => current = Math.Clamp(value, minValue, Math.Max(minValue, maxValue)); }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Dropdown : Selectable
    {
        public List<string> options = new List<string>();
        public int value;
        public void AddOptions(List<string> newOptions) => options.AddRange(newOptions);
    }
}
