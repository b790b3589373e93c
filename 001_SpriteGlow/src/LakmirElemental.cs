/*
 * Controls a skinned-mesh elemental whose starting visibility comes from a saved global state.
 * DoStart reads the state named by GlobalStateID and shows the mesh with its idle clip only when
 * the value equals ValueToLookFor; otherwise it hides the mesh at alpha 0. Appears fades in with a
 * two-second flame burst and the idle clip, and Destroyed fades out and cuts the flames. WasHit
 * dims and restores the mesh, and Taken runs the core effects before fading the mesh away. All
 * fades go through the SkinnedMeshFader found on image in DoAwake.
 */
using System.Collections;
using WELRENIX.Save;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Sound;
using WELRENIX.Controls;
using WELRENIX.Utility;
using WELRENIX.Persistent;
using WELRENIX.Animation;
using UnityEngine;

public class LakmirElemental : WelrenixAnimation
    {
        private SkinnedMeshFader m_fader;

        public ParticleSystem flame_1;
        public ParticleSystem flame_2;
        public ParticleSystem flame_3;
        public ParticleSystem flame_4;
        public ParticleSystem sparkles;
        public ParticleSystem elementalCore;
		public ParticleSystem elementalOuterCore;
		
		public GameObject lakmirParticles;
		public GameObject image;
		
		/// <summary>
		/// When these are empty, DoStart falls back to a built-in key and expected value.
		/// </summary>
		public string GlobalStateID = string.Empty;
		public string ValueToLookFor = string.Empty;
 				
        #region Setup
        protected override void DoAwake()
        {
            base.DoAwake();
            m_fader = image.GetComponent<SkinnedMeshFader>();
        }

        protected override void DoStart()
        {
            base.DoStart();
			
			// Only an exactly empty string picks the default; a null field is passed to
			// GetGlobalState as is. Example: with both fields empty, the mesh shows only when
			// state "lakmir_appear_1" holds "there".
			string gsid = GlobalStateID == string.Empty ? "lakmir_appear_1" : GlobalStateID;
			string val = ValueToLookFor == string.Empty ? "there" : ValueToLookFor;
			
			GlobalState state = SaveSystem.Instance.GetGlobalState(gsid);
			
			// A missing state (null) is treated like a different value: the mesh starts fully
			// transparent.
			if(state != null && state.Value == val)
			{
				m_fader.Alpha = 1f;
				
				animation.Play("Lakmir_Idle");
			}
			
			else {
				m_fader.Alpha = 0f;
			}
			
            AddFunction("lakmir_appears", Appears);
			AddFunction("lakmir_destroyed", Destroyed);
            AddFunction("lakmir_elemental_irate", WasHit);
			AddFunction("lakmir_elemental_taken", Taken);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator Appears()
        {
			m_fader.FadeIn(4f);
			flame_1.enableEmission = true;
			flame_2.enableEmission = true;
			flame_3.enableEmission = true;
			flame_4.enableEmission = true;
			sparkles.enableEmission = true;
			// ParticleStopper runs alongside, so the burst stops after 2 s while this coroutine
			// still waits on the idle helper. Appears itself ends about 3 s after the trigger.
			StartCoroutine(ParticleStopper());
			yield return StartCoroutine(LakmirBitches("Lakmir_Idle"));
		}
		
		protected IEnumerator Destroyed()
        {
			m_fader.FadeOut(1f);
			flame_1.enableEmission = false;
			flame_2.enableEmission = false;
			flame_3.enableEmission = false;
			flame_4.enableEmission = false;
			sparkles.enableEmission = false;
            
			yield return null;
		}
		
		private IEnumerator WasHit()
        {
			m_fader.FadeTo(0.5f, 1.5f);
			// The wait equals the second argument passed to both FadeTo calls, so the restore
			// starts only after the first fade has had that long.
			yield return new WaitForSeconds(1.5f);
			m_fader.FadeTo(1f, 1.5f);
		}
		
		// NO MORE PARTICLES
		private IEnumerator ParticleStopper()
        {
			yield return new WaitForSeconds(2f);
			flame_1.enableEmission = false;
			flame_2.enableEmission = false;
			flame_3.enableEmission = false;
			flame_4.enableEmission = false;
			sparkles.enableEmission = false;
		}
		
		private IEnumerator Taken()
        {
			// This is the Animation component on the core particle system's GameObject, not this
			// object's clips.
			elementalCore.animation.Play();
			elementalCore.enableEmission = true;
			// The mesh fade-out and the outer core start 2.2 s after the inner core.
			yield return new WaitForSeconds(2.2f);
			m_fader.FadeOut(0.5f);
			elementalOuterCore.enableEmission = true;
		}			
		
		private IEnumerator LakmirBitches(string animToPlay)
        {
			animation.Play(animToPlay);
			yield return new WaitForSeconds(3f);
		}
    }
