/*
 * Wipe that grows a filled square around the texture's (0,0) corner, on a 16×16 texture over nine
 * steps.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeBackEffect : RetroWipeEffect
{
    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
        NumSteps = 8;

        // These values replace the aspect-based width that base.Initialize worked out.
        m_texWidth = NumSteps * 2;
        m_texHeight = NumSteps * 2;
        
        // Raised after sizing so that NumSteps − 1 stays 8: at the last step (index 8), square =
        // (16 / 8) × 8 = 16, and the step length becomes 0.5 / 9.
        NumSteps += 1;
    }

    protected override void DoStep()
    {
        int square = (m_texWidth / (NumSteps - 1)) * m_currentStep;

        int xTop = 0;
        int yTop = 0;

        // On each axis the square runs from −square/2 to square/2 − 1. For example, step 3 gives
        // square 6, which covers −3 to 2.
        int xStep = xTop - square/2;
        int yStep = yTop - square/2;

        for (int i = 0; i < square; i++)
        {
            for (int n = 0; n < square; n++)
            {
                ScreenTexture.Instance.SetPixelColor(xStep + i, yStep + n, m_drawColor);
            }
        }

        ScreenTexture.Instance.ApplyChangesToTexture();
    }
}
