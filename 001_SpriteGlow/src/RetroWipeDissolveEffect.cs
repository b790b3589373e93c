/*
 * Wipe that colours the texture's pixels in random order, a fixed batch per step, until every
 * pixel has been drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeDissolveEffect : RetroWipeEffect
{
    private int m_pixelsPerStep = 20;
    /// <summary>
    /// These are parallel lists: index k holds one pixel's x and its y, and both are always removed
    /// at the same index so the pairs stay matched.
    /// </summary>
    private List<int> m_remainingX = new List<int>();
    private List<int> m_remainingY = new List<int>();

    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
        m_remainingX.Clear();
        m_remainingY.Clear();
        NumSteps = 15;

        // The batch size is rounded up so 15 steps cover the texture. A 48×28 texture has 1344
        // pixels, which gives 89 + 1 = 90 per step, and 15 × 90 = 1350 ≥ 1344.
        m_pixelsPerStep = (int)((float)(m_texWidth * m_texHeight) / NumSteps) + 1;

        for (int x = 0; x < m_texWidth; x++)
        {
            for (int y = 0; y < m_texHeight; y++)
            {
                m_remainingX.Add(x);
                m_remainingY.Add(y);
            }
        }
    }

    protected override void DoStep()
    {
        if (m_remainingX.Count == 0)
        {
            return;
        }

        for (int i = 0; i < m_pixelsPerStep; i++)
        {
            if (m_remainingX.Count > 0)
            {
                // The picked index is removed at once, so each pixel is coloured exactly once and
                // later picks only ever see pixels not yet drawn.
                int index = UnityEngine.Random.Range(0, m_remainingX.Count);

                int x = m_remainingX[index];
                int y = m_remainingY[index];

                m_remainingX.RemoveAt(index);
                m_remainingY.RemoveAt(index);

                ScreenTexture.Instance.SetPixelColor(x, y, m_drawColor);
            }
        }

        ScreenTexture.Instance.ApplyChangesToTexture();
    }
}
