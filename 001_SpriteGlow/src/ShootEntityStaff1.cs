/*
 * Sequences a scene between a staff, the first entity and the behemoth through three triggers.
 * ShootStaff changes the staff sound loops, plays this object's clip, fires the blast, then burns
 * the entity before it leaves. AppearAnim brings the entity in and settles it into idle. Attack
 * plays the entity's attack and briefly runs five rip emitters. It then plays one of two behemoth
 * hurt sounds at random and starts Flinched in parallel.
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

public class ShootEntityStaff1 : WelrenixAnimation
    {
		public GameObject entity_1;
		public ParticleSystem staffFire;
		public GameObject rip_1;
		public GameObject rip_2;
		public GameObject rip_3;
		public GameObject rip_4;
		public GameObject rip_5;
		
		public GameObject behemoth;
		
		/// <summary>
		/// Holds the last randomly chosen sound suffix; each Attack overwrites it before use.
		/// </summary>
		private string behemothNum = string.Empty;
		
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("ShootStaffAtEntity1", ShootStaff);
            AddFunction("Entity_1_Appear", AppearAnim);
            AddFunction("Entity1_Attack", Attack);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator ShootStaff()
        {
			// FadeClip is called with 0.25f here and with 0f right after the blast below.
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
			
			entity_1.animation.CrossFade("Entity1_Hit", 0.2f);
			
			yield return new WaitForSeconds(5.5f);
			staffFire.enableEmission = false;
			
			yield return new WaitForSeconds(1);
			entity_1.animation.CrossFade("Entity1_Leave", 0.5f);
		}
		
		protected IEnumerator AppearAnim()
        {
			 entity_1.animation.Play("Entity_1_Appear");
			
			// After 3.2 s the appear clip hands over to the idle loop with a 0.5 s blend.
			yield return new WaitForSeconds(3.2f);
			
			entity_1.animation.CrossFade("Entity1_Idle", 0.5f);
		}
		
		protected IEnumerator Attack()
        {
			entity_1.animation.Play("Entity1_Attack");
			yield return new WaitForSeconds(0.75f);
			
			rip_1.particleEmitter.emit = true;
			rip_2.particleEmitter.emit = true;
			rip_3.particleEmitter.emit = true;
			rip_4.particleEmitter.emit = true;
			rip_5.particleEmitter.emit = true;
			
			
			// Random.value lies in [0, 1], so each suffix comes up about half the time.
			// UnityEngine is written out because System is also imported and has its own Random.
			if(UnityEngine.Random.value < 0.5f)
			{
				behemothNum = "1";
			}
			else {
				behemothNum = "2";
			}
			
			SoundManager.Instance.Play("behemoth_hurt_"+behemothNum);
			// Flinched is started without being awaited, so the behemoth's reaction overlaps the
			// rip burst instead of delaying it.
			StartCoroutine(Flinched());
			
			// Rips run from 0.75 s to 1.0 s after the trigger, and the entity returns to idle at
			// 3.5 s.
			yield return new WaitForSeconds(0.25f);
			
			rip_1.particleEmitter.emit = false;
			rip_2.particleEmitter.emit = false;
			rip_3.particleEmitter.emit = false;
			rip_4.particleEmitter.emit = false;
			rip_5.particleEmitter.emit = false;
			
			yield return new WaitForSeconds(2.5f);
			entity_1.animation.CrossFade("Entity1_Idle", 0.5f);
		}
		
		 /// <summary>
		 /// Blends the behemoth into Flinch_1 over 0.2 s, then back into its idle loop over 1.5 s
		 /// one second later.
		 /// </summary>
		 protected IEnumerator Flinched()
        {
			behemoth.animation.CrossFade("Flinch_1", 0.2f);
			
			yield return new WaitForSeconds(1);
			behemoth.animation.CrossFade("BehemothIdleLoop", 1.5f);
		}
    }
