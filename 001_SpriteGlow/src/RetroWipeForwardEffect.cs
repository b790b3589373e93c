/*
 * Radial wipe: a boundary sweeps a quarter turn in nine steps. Each step fills four copies of the
 * swept wedge, rotated around the texture centre, so the whole texture is covered by the end.
 */
using System;
using System.Linq;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeForwardEffect : RetroWipeEffect
{
    private float m_currentAngle = 0;
    private float m_radiansPerStep;

    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
        m_currentAngle = 0.0f;
        NumSteps = 9;
        // (π/2) / 8 per step, so step 0 has angle 0 and step 8 has angle π/2.
        m_radiansPerStep = (Mathf.PI/2)/(NumSteps-1);
    }

    protected override void DoStep()
    {
        m_currentAngle = m_radiansPerStep * m_currentStep;

        // Half the larger side plus 2 reaches past every edge from the centre; a width of 48 gives
        // 26.
        int length = Math.Max(m_texWidth, m_texHeight) / 2 + 2;

        float y = length * Mathf.Sin(m_currentAngle);
        float x = length * Mathf.Cos(m_currentAngle);
        float m = length;
        // m is the slope, tan(angle). At step 0 it is 0, so each level draws only i = 0, giving a
        // thin cross from the centre. At step 4 it is about 1, giving a diagonal wedge.
        if (x != 0)
        {
            m = y / x;
        }
        
        // Near π/2 the slope becomes very large, and clamping it to length makes every level a
        // full-length row.
        if (Math.Abs(m) > length)
        {
            m = length;
        }

        int xOrigin = m_texWidth / 2;
        int yOrigin = m_texHeight / 2;

        for (int level = 0; level < length; level++)
        {
            int currentLength = Math.Min((int)(m * level), length);

            if (m >= length)
            {
                currentLength = length;
            }            
            
            // Each pixel is placed four times, rotated by 90° around the centre, and the −1
            // offsets keep the quadrants from overlapping.
            for (int i = 0; i <= currentLength; i++)
            {
                // Draw Right
                ColorIfInBounds(xOrigin + i, yOrigin + level);

                // Draw Top
                ColorIfInBounds(xOrigin + level, yOrigin - 1 - i);

                // Draw Left
                ColorIfInBounds(xOrigin - 1 - i, yOrigin - 1 - level);

                // Draw Bottom
                ColorIfInBounds(xOrigin - 1 - level, yOrigin + i);
            }
        }

        ScreenTexture.Instance.ApplyChangesToTexture();
    }

    private void ColorIfInBounds(int x, int y)
    {
        // The rotated copies reach past the texture's edges, so only in-range pixels are drawn.
        if (x >= 0 && x < m_texWidth && y >= 0 && y < m_texHeight)
        {
            ScreenTexture.Instance.SetPixelColor(x, y, m_drawColor);
        }
    }
}
