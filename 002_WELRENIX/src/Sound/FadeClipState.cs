//  //////////////////////////////////////////////
//  FadeClipState.cs    
//  Created: 6/15/2013
//  Description: Defines various states for fading clips.
//  //////////////////////////////////////////////

using UnityEngine;

using WELRENIX.StateMachine;

namespace WELRENIX.Sound
{
    /// <summary>
    /// Fades a clip's Volume linearly to TargetVolume over Duration seconds of game time.
    /// </summary>
    public class FadeClipState : IState<ISoundClip>
    {
        public float TargetVolume { get; set; }
        public float Duration { get; set; }

        protected float m_startingVolume;
        protected float m_startTime;

        public FadeClipState()
        {
            
        }

        public FadeClipState(float targetVolume, float duration)
        {
            TargetVolume = targetVolume;
            Duration = duration;
        }

        #region IState Members
        public bool IsCompleted
        {
            get;
            protected set;
        }

        public string Name
        {
            get
            {
                return GetType().ToString();
            }
        }

        public virtual void Enter(ISoundClip sc)
        {
            IsCompleted = false;
            
            // A muted or stopped clip fades up from silence, so it is unmuted and its volume set
            // to zero before playing.
            if(sc.Mute || !sc.isPlaying)
            {
                sc.Mute = false;
                m_startingVolume = 0;
                sc.Volume = m_startingVolume;
            }
            else
            {
                m_startingVolume = sc.Volume;
            }
            
            if(!sc.isPlaying)
            {
                sc.Play();
            }

            m_startTime = Time.time;
        }

        public virtual void Execute(ISoundClip sc)
        {
            // The lerp factor is clamped to 1, so the volume lands on TargetVolume once
            // Duration has passed; a Duration of zero yields a factor of infinity or NaN.
            float factor = (Time.time - m_startTime) / Duration;
            sc.Volume = Mathf.Lerp(m_startingVolume, TargetVolume, factor);

            // The fade also ends when the factor reaches 1, as the lerp result may differ from
            // the target by rounding.
            if(sc.Volume == TargetVolume || factor >= 1f)
            {
                IsCompleted = true;
            }
        }

        public virtual void Exit(ISoundClip sc)
        {
            
        }
        #endregion
    }
}
