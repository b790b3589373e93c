/*
 * Fades a clip's VolumeModifier instead of its Volume, using the base fade's target, duration and
 * start fields. Enter records the starting modifier and the start time. Execute then lerps the
 * modifier on each tick until it matches the target or the factor reaches 1.
 */
using UnityEngine;

namespace WELRENIX.Sound
{
    public class FadeVolumeModifierState : FadeClipState
    {
        public FadeVolumeModifierState() : base()
        {

        }

        public FadeVolumeModifierState(float targetVolume, float duration) : base(targetVolume, duration)
        {
            
        }

        public override void Enter(ISoundClip owner)
        {
        	IsCompleted = false;
            
            // Unlike the base Enter, a clip that is not muted keeps its current modifier even if
            // it is stopped; only a muted clip restarts from 0.
            if(owner.Mute)
            {
                owner.Mute = false;
                m_startingVolume = 0;
                owner.VolumeModifier = m_startingVolume;
            }
            else
            {
                m_startingVolume = owner.VolumeModifier;
            }
            
            if(!owner.isPlaying)
            {
                owner.Play();
            }

            m_startTime = Time.time;
        }

        public override void Execute(ISoundClip owner)
        {
            // With Duration 2, one second in gives a factor of 0.5, so a start of 0 and a target
            // of 1 give a modifier of 0.5.
            float factor = (Time.time - m_startTime) / Duration;
            owner.VolumeModifier = Mathf.Lerp(m_startingVolume, TargetVolume, factor);

            if (owner.VolumeModifier == TargetVolume || factor >= 1f)
            {
                IsCompleted = true;
            }
        }

        public override void Exit(ISoundClip owner)
        {
            
        }
    }
}
