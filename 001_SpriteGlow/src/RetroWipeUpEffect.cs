/*
 * Arrow wipe with the default two V-shaped stripes, which move one row toward higher row indices
 * each step.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeUpEffect : RetroWipeArrowEffect
{
    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
        // Worked example: 28 rows and two stripes give 15 steps.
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
            // y = step + stripe × 14 in the example, so the second stripe starts halfway up.
            int y = m_currentStep + stripeIndex * (NumSteps - 1);

            for (int i = 0; i < length; i++)
            {
                // The edge columns sit at row y and the centre columns at y + length − 1 (y + 23
                // for a width of 48), so the tip points toward higher rows.
                int row = y + i;

                int left = i;
                int right = m_texWidth - 1 - left;

                ScreenTexture.Instance.SetPixelColor(left, row, m_drawColor);
                ScreenTexture.Instance.SetPixelColor(right, row, m_drawColor);
            }
        }

        ScreenTexture.Instance.ApplyChangesToTexture();
    }
}
