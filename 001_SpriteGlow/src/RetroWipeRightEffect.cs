/*
 * Arrow wipe with four chevron stripes that advance one column toward higher x each step, their
 * tips at the vertical centre pointing the way they move.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeRightEffect : RetroWipeArrowEffect
{
    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
        m_numStripes = 4;
        // Worked example: a width of 48 with four stripes gives 13 steps, and the extra step only
        // applies when the width is not a multiple of 4.
        NumSteps = (m_texWidth / m_numStripes) + 1;
        if (m_texWidth % m_numStripes > 0)
        {
            NumSteps += 1;
        }
    }

    protected override void DoStep()
    {
        int length = m_texHeight / 2;

        for (int stripeIndex = 0; stripeIndex < m_numStripes; stripeIndex++)
        {
            // For example, step 2 of stripe 1 starts at column 2 + 12 = 14.
            int x = m_currentStep + stripeIndex * (NumSteps - 1);

            for (int i = 0; i < length; i++)
            {
                // Pixel i lies i columns right of x, so for 28 rows the edge rows are at x and the
                // centre rows at x + 13.
                int column = x + (i);

                int bottom = i;
                int top = m_texHeight - 1 - bottom;

                ScreenTexture.Instance.SetPixelColor(column, bottom, m_drawColor);
                ScreenTexture.Instance.SetPixelColor(column, top, m_drawColor);
            }
        }

        ScreenTexture.Instance.ApplyChangesToTexture();
    }
}
