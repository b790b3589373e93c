/*
 * The second entity's version of the staff scene, driven by three triggers and the same Flinched
 * helper. ShootStaff uses the same sound, fire and hit timing against entity_2. AppearAnim hands
 * the appear clip to idle after 3.1 s. Attack fires three lightning emitters 0.1 s into the attack
 * clip, where the first entity fires five rips.
 */
using System;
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

public class ShootEntityStaff2 : WelrenixAnimation
    {
		public GameObject entity_2;
		public ParticleSystem staffFire;
		public GameObject lightning_1;
		public GameObject lightning_2;
		public GameObject lightning_3;
		
		public GameObject behemoth;
		
		/// <summary>
		/// Overwritten on every Attack with "1" or "2" before the sound name is built.
		/// </summary>
		private string behemothNum = string.Empty;
		
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("ShootStaffAtEntity2", ShootStaff);
            AddFunction("Entity_2_Appear", AppearAnim);
            AddFunction("Entity2_Attack", Attack);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator ShootStaff()
        {
			SoundManager.Instance.FadeClip("staff_loop_1", 0.25f, 3f, false);
			SoundManager.Instance.FadeClip("staff_loop_2", 0.25f, 3f, false);
			animation.Play();
			// Timeline from the trigger: blast at 2.5 s, fire and hit at 4.0 s, fire off at 9.5 s,
			// entity leaves at 10.5 s.
			yield return new WaitForSeconds(2.5f);
			SoundManager.Instance.Play("staff_blast", 0.6f, false);
			SoundManager.Instance.FadeClip("staff_loop_1", 0f, 1f, false);
			SoundManager.Instance.FadeClip("staff_loop_2", 0f, 1f, false);
			yield return new WaitForSeconds(1.5f);
			
			staffFire.enableEmission = true;
			
			entity_2.animation.CrossFade("Entity2_Hit", 0.2f);
			
			yield return new WaitForSeconds(5.5f);
			staffFire.enableEmission = false;
			
			yield return new WaitForSeconds(1);
			entity_2.animation.CrossFade("Entity2_Leave", 0.5f);
		}
		
		protected IEnumerator AppearAnim()
        {
			 entity_2.animation.Play("Entity2_Appear");
			
			yield return new WaitForSeconds(3.1f);
			
			entity_2.animation.CrossFade("Entity2_Idle", 0.5f);
		}
		
		protected IEnumerator Attack()
        {
			entity_2.animation.Play("Entity2_Attack");
			yield return new WaitForSeconds(0.1f);
			
			lightning_1.particleEmitter.emit = true;
			lightning_2.particleEmitter.emit = true;
			lightning_3.particleEmitter.emit = true;
			
			// Picks behemoth_hurt_1 or behemoth_hurt_2 with about equal chance. UnityEngine.Random
			// is named in full because System.Random is also in scope.
			if(UnityEngine.Random.value < 0.5f)
			{
				behemothNum = "1";
			}
			else {
				behemothNum = "2";
			}
			
			SoundManager.Instance.Play("behemoth_hurt_"+behemothNum);
			StartCoroutine(Flinched());
						
			// Lightning runs from 0.1 s to 0.35 s after the trigger, and the entity blends back to
			// idle at 2.35 s.
			yield return new WaitForSeconds(0.25f);
			
			lightning_1.particleEmitter.emit = false;
			lightning_2.particleEmitter.emit = false;
			lightning_3.particleEmitter.emit = false;
			
			yield return new WaitForSeconds(2f);
			entity_2.animation.CrossFade("Entity2_Idle", 0.5f);
		}
		
		 /// <summary>
		 /// Started from Attack without being awaited: flinch over 0.2 s, then back to the idle
		 /// loop over 1.5 s a second later.
		 /// </summary>
		 protected IEnumerator Flinched()
        {
			behemoth.animation.CrossFade("Flinch_1", 0.2f);
			
			yield return new WaitForSeconds(1);
			behemoth.animation.CrossFade("BehemothIdleLoop", 1.5f);
		}
    }
