/*
 * Property contracts for GUI widget kinds: a texture, button and label text, a sprite with alpha,
 * slider and scrollbar values, and a checkbox with text and a radio button root.
 */
using System;
using UnityEngine;

namespace WELRENIX.GUI.Interfaces
{
    /// <summary>
    /// Declared internal, so only code in the same assembly can implement or use it.
    /// </summary>
    internal interface ITexture
    {
        Texture Texture { get; set; }
    }

    public interface IButton
    {
        String Text { get; set; }
    }

    public interface ILabel
    {
        String Text { get; set; }
    }

    public interface IGuiSprite
    {
        String SpriteName { get; set; }
        float Alpha { get; set; }
        void MakePixelPerfect();
    }

    public interface ISlider
    {
        float SliderValue { get; set; }
        int StepCount { get; set; }
    }

    public interface IScrollbar
    {
        float ScrollValue { get; set; }
        float BarSize { get; set; }
        float Alpha { get; set; }
    }

    public interface ICheckBox
    {
        bool IsChecked { get; set;  }
        String Text { get; set; }
        Transform RadioButtonRoot { get; set; }
    }
}
