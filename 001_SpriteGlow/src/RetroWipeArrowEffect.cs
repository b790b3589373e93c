/*
 * Base for the chevron-stripe wipes: it holds a stripe count of two, which subclasses may change,
 * and draws nothing itself.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.PostProcess;

public class RetroWipeArrowEffect : RetroWipeEffect
{
    protected int m_numStripes = 2;
    
    public override void Initialize(bool intro, Color? drawColor = null)
    {
        base.Initialize(intro, drawColor);
    }
    protected override void DoStep()
    {
        
    }
}
