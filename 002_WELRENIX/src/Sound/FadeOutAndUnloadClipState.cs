/*
 * A state for an ISoundClip state machine that fades the clip's volume linearly to zero over
 * Duration seconds, then marks itself completed and asks SoundManager to unload the clip by the ID
 * stored in Enter, so Enter must run before Execute.
 */
using UnityEngine;

namespace WELRENIX.Sound
{
	public class FadeOutAndUnloadClipState : StateMachine.IState<ISoundClip>
	{
		protected float					m_startingVolume;
		protected float					m_startTime;

		public  string					ClipID			{ get; protected set; }
		public  float					Duration		{ get; set; }

		public FadeOutAndUnloadClipState()
		{
		}

		public FadeOutAndUnloadClipState( float duration )
		{
			this.Duration = duration;
		}

		public bool						IsCompleted		{ get; protected set; }
		public string					Name			{ get{ return this.GetType().ToString(); } }

		public virtual void Enter( ISoundClip sc )
		{
			IsCompleted = false;
			ClipID		= sc.ID;

			// A muted or stopped clip starts from 0, so the first Execute already completes and
			// unloads it.
			if( sc.Mute || !sc.isPlaying )
				m_startingVolume	= 0f;
			else
				m_startingVolume	= sc.Volume;

			m_startTime				= Time.time;
		}

		public virtual void Execute( ISoundClip sc )
		{
			// Lerp clamps t to 0..1; from 0.8 with Duration 2, one second in gives 0.4 and two
			// seconds give 0.
			sc.Volume				= Mathf.Lerp( m_startingVolume, 0f, ( Time.time - m_startTime ) / Duration );
			if( sc.Volume <= 0.001f )
			{
				IsCompleted			= true;
				SoundManager.Instance.UnloadClip( ClipID );
			}
		}

		public virtual void Exit( ISoundClip sc )
		{
		}
	}
}
