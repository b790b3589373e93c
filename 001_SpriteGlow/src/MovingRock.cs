/*
 * Moves a rock by playing its default clip while three legacy particle emitters, for pebbles and
 * for dust behind and in front, run for five seconds.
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

public class MovingRock : WelrenixAnimation
    {
		public GameObject pebbles;
		public GameObject dustBehind;
		public GameObject dustFront;
		public GameObject rock;
				
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("moved", MoveIt);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator MoveIt()
        {
			rock.animation.Play();
			pebbles.particleEmitter.emit = true;
			dustBehind.particleEmitter.emit = true;
			dustFront.particleEmitter.emit = true;
			// Emission stops on a fixed five-second timer, regardless of how long the rock's clip
			// lasts.
			yield return new WaitForSeconds(5);
			pebbles.particleEmitter.emit = false;
			dustBehind.particleEmitter.emit = false;
			dustFront.particleEmitter.emit = false;
		}
    }
