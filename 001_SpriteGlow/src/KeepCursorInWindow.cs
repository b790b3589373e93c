using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>Keeps the cursor inside the window when running in fullscreen</summary>
public class KeepCursorInWindow : MonoBehaviour
{
    /// <summary>
    /// Rectangle used while clipping, rebuilt every frame from the current resolution.
    /// </summary>
    private RECT m_gameClippingRect;
    /// <summary>
    /// Clip area taken at Awake, restored whenever the game is windowed, unfocused or in the
    /// editor.
    /// </summary>
    private RECT m_originalClippingRect;
    private bool m_hasFocus;

    /// <summary>A rectangle in screen coordinates</summary>
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    [DllImport("user32.dll", EntryPoint = "ClipCursor")]
    private static extern bool ClipCursor(ref RECT lpRect);

    [DllImport("user32.dll", EntryPoint = "GetClipCursor")]
    private static extern bool GetClipCursor(out RECT rcClip);

    /// <summary>Constructor for the script</summary>
    public void Awake()
    {
        m_hasFocus = true;
        // Captured before any clipping so the system's own area can be put back later.
        GetClipCursor(out m_originalClippingRect);
    }

    /// <summary>Clips the cursors movement when in fullscreen</summary>
    private void Update()
    {
        if (m_hasFocus && !Application.isEditor && Screen.fullScreen)
        {
            m_gameClippingRect.Left = 0;
            m_gameClippingRect.Top = 0;
            // Right and bottom are set to size minus one, e.g. 1920 by 1080 gives 1919 and 1079.
            m_gameClippingRect.Right = Screen.currentResolution.width - 1;
            m_gameClippingRect.Bottom = Screen.currentResolution.height - 1;

            ClipCursor(ref m_gameClippingRect);
        }
        else
        {
            ClipCursor(ref m_originalClippingRect);
        }
    }

    /// <summary>Updates the Cursors settings when it is on another screen</summary>
    /// <param name="focus"></param>
    private void OnApplicationFocus(bool focus)
    {
        // Losing focus lets the next Update release the cursor to the original area.
        m_hasFocus = focus;
    }
}
