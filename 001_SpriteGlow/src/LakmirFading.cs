/*
 * A variant of the fading elemental that always reads the "lakmir_appear_1" state, expects
 * "there", and uses its own idle clip name. Appears, Destroyed and the ParticleStopper timing
 * follow the same pattern as the other elemental. Its irate and taken triggers change particle
 * start sizes instead of fading the mesh. Irate enlarges the flames and sparkles. Taken shrinks
 * them while playing the sucked-into-staff clips on this object and, if assigned, on
 * lakmirParticles.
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

public class LakmirFading : WelrenixAnimation
    {
        private SkinnedMeshFader m_fader;
						
        public ParticleSystem flame_1;
        public ParticleSystem flame_2;
        public ParticleSystem flame_3;
        public ParticleSystem flame_4;
        public ParticleSystem sparkles;
		
		public GameObject lakmirParticles;
		public GameObject image;
				
        #region Setup
        protected override void DoAwake()
        {
            base.DoAwake();
            m_fader = image.GetComponent<SkinnedMeshFader>();
        }

        protected override void DoStart()
        {
            base.DoStart();
			
			// The key and expected value are fixed here; a saved state that is missing or holds
			// any other value leaves the mesh at alpha 0.
			GlobalState state = SaveSystem.Instance.GetGlobalState("lakmir_appear_1");
			
			if(state != null && state.Value == "there")
			{
				m_fader.Alpha = 1f;
				
				animation.Play("lakmir_idle_anim");
			}
			
			else {
				m_fader.Alpha = 0f;
			}
			
            AddFunction("lakmir_appears", Appears);
			AddFunction("lakmir_destroyed", Destroyed);
            AddFunction("lakmir_elemental_irate", Irate);
			AddFunction("lakmir_elemental_taken", Taken);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator Appears()
        {
			// Play with no name starts the object's default clip before the named idle clip is
			// requested through LakmirBitches.
			animation.Play();
			m_fader.FadeIn(4f);
			flame_1.enableEmission = true;
			flame_2.enableEmission = true;
			flame_3.enableEmission = true;
			flame_4.enableEmission = true;
			sparkles.enableEmission = true;
			StartCoroutine(ParticleStopper());
			yield return StartCoroutine(LakmirBitches("lakmir_idle_anim"));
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
		
		protected IEnumerator Irate()
        {
			
			// startSize applies to particles emitted from now on; particles already alive keep
			// their size.
			flame_1.startSize = 0.5f;
			flame_2.startSize = 0.5f;
			flame_3.startSize = 0.5f;
			flame_4.startSize = 0.5f;
			sparkles.startSize = 0.8f;
			
			yield return null;
		}
		
		protected IEnumerator Taken()
        {
			flame_1.startSize = 0.3f;
			flame_2.startSize = 0.3f;
			flame_3.startSize = 0.3f;
			flame_4.startSize = 0.3f;
			sparkles.startSize = 0.1f;
			
			animation.Play("SuckedIntoStaff");
			
			// The Unity object check skips the extra clip when the field is unassigned or its
			// object has been destroyed.
			if(lakmirParticles)
			{
				lakmirParticles.animation.Play("ElementalSucked");
			}
			
			yield return null;
		}
		
		// NO MORE PARTICLES
		private IEnumerator ParticleStopper()
        {
			// Runs beside LakmirBitches: the emitters go off 2 s after Appears starts, about one
			// second before Appears finishes.
			yield return new WaitForSeconds(2f);
			flame_1.enableEmission = false;
			flame_2.enableEmission = false;
			flame_3.enableEmission = false;
			flame_4.enableEmission = false;
			sparkles.enableEmission = false;
		}
		
		private IEnumerator LakmirBitches(string animToPlay)
        {
			animation.Play(animToPlay);
			yield return new WaitForSeconds(3f);
		}
    }
