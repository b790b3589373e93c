/*
 * Arrow wipe with two V-shaped stripes that move one row toward lower row indices each step, their
 * tips at the horizontal centre.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeDownEffect : RetroWipeArrowEffect
{
    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
        // Worked example: 28 rows and two stripes give 14 + 1 = 15 steps, and an odd height would
        // add one more step.
        NumSteps = (m_texHeight / m_numStripes) + 1;
        if (m_texHeight % m_numStripes > 0)
        {
            NumSteps += 1;
        }
    }

    protected override void DoStep()
    {
        int length = m_texWidth / 2;
        
        for (int stripeIndex = 0; stripeIndex < m_numStripes; stripeIndex++)
        {
            // The stripes start NumSteps − 1 rows apart (14 in the example), so together they
            // sweep the full height.
            int y = -m_currentStep + stripeIndex * (NumSteps - 1);

            for (int i = 0; i < length; i++)
            {
                // Pixel i lies i + 1 rows below y. The edge columns sit at y − 1 and the centre
                // columns at y − length, so the halves meet in a tip.
                int row = y - (i + 1);

                int left = i;
                int right = m_texWidth - 1 - left;

                ScreenTexture.Instance.SetPixelColor(left, row, m_drawColor);
                ScreenTexture.Instance.SetPixelColor(right, row, m_drawColor);
            }
        }

        ScreenTexture.Instance.ApplyChangesToTexture();
    }
}
