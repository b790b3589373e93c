/*
 * Arrow wipe with four stripes of chevrons that move one column toward lower x each step. Each
 * chevron is built from a bottom half and a mirrored top half.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeLeftEffect : RetroWipeArrowEffect
{
    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
        m_numStripes = 4;
        // Worked example: a width of 48 and four stripes give 12 + 1 = 13 steps. The extra step
        // applies only when the width is not a multiple of 4, which base Initialize rounds it to.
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
            // The stripes start 12 columns apart in the example, and all of them shift left by
            // m_currentStep.
            int x = -m_currentStep + stripeIndex * (NumSteps - 1);

            for (int i = 0; i < length; i++)
            {
                // Pixel i lies i + 1 columns left of x, with the edge rows at x − 1 and the centre
                // rows at x − 14 for 28 rows. The chevron therefore points toward lower x.
                int column = x - (i + 1);

                int bottom = i;
                int top = m_texHeight - 1 - bottom;

                ScreenTexture.Instance.SetPixelColor(column, bottom, m_drawColor);
                ScreenTexture.Instance.SetPixelColor(column, top, m_drawColor);
            }
        }

        ScreenTexture.Instance.ApplyChangesToTexture();
    }
}
