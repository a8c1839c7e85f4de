// Stand-in for the engine's UI components.
using System;

namespace UnityEngine.UI;

public class Slider : Component
{
    private float _value;
    // The scripts' sliders have Max Value 1.
    public float value { get => _value; set => _value = Math.Clamp(value, 0, 1); }
}

public class Image : Component
{
    public Color color;
}
