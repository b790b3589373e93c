using System.Linq;
using UnityEngine;
using WELRENIX.Main;
using System.Collections.Generic;
using System.Collections;
using WELRENIX.EventSystem;

namespace WELRENIX.Animation
{
	/// <summary>
	/// An animation object used by WELRENIX that extends the WELRENIX functionality of the 
	/// MonoBehaviour class. All animation needed by WELRENIX to run in the Scene is 
	/// handled by this object. All animations are maintained in the animation manager.
	/// </summary>
	public abstract class WelrenixAnimation : WelrenixBase, IAnimation
	{
		/// <summary>
		/// The unique identifier for this animation object.
		/// </summary>
		public string ObjectID;

		/// <summary>
		/// Gets the ID. Implements the IAnimation interface.
		/// </summary>
		/// <value>The ID.</value>
		public string ID
		{
			get
			{
				return ObjectID;
			}
		}

		/// <summary>
		/// Gets the names of the functions that this WELRENIX animation can perform.
		/// </summary>
		/// <value>The function names.</value>
		public List<string> FunctionNames
		{
			get
			{
				// Builds a new list on each call, so changing it does not change the registered
				// functions.
				return AnimationFunctions.Keys.ToList ();
			}
		}

		// Dictionary used to hold the collection of names and corresponding animation functions.
		private Dictionary<string, AnimationFunction> AnimationFunctions = new Dictionary<string, AnimationFunction>(); 

		public abstract void Stop();

		protected override void DoStart()
		{
			base.DoStart();
		}

		public void Play(string animationToPlay)
		{
			// Returns at once; callers learn of completion through AnimationCompletedEvent.
			StartCoroutine (PlayAndReturn (animationToPlay));
		}

		private IEnumerator PlayAndReturn(string animationToPlay)
		{
			if (AnimationFunctions.ContainsKey(animationToPlay))
			{
				// Waits for the animation coroutine to finish before the completion event below is
				// posted.
				yield return StartCoroutine(AnimationFunctions[animationToPlay]());
			}
			else
			{
				Debugger.LogFormat (Debugger.Severity.Error, "WelrenixAnimation object {0} does not contain animation {1}.", ID, animationToPlay);
			}

			// Posted from both branches, so whoever waits for completion still gets the event for
			// an unknown name.
			EventManager.Instance.PostImmediately (new AnimationCompletedEvent (ObjectID, animationToPlay));
		}

		// register this animation on Awake
		protected override void DoAwake()
		{
			// Registration uses ObjectID, so it must already be set when Awake runs.
			AnimationManager.Instance.AddAnimation (this);
		}
		// unregister this animation
		protected override void DoDestroy()
		{
			AnimationManager.Instance.RemoveAnimation (this);

		}

		protected void AddFunction(string name, AnimationFunction function)
		{
			// Dictionary.Add throws when the same name is added twice.
			AnimationFunctions.Add (name, function);
		}

		protected delegate IEnumerator AnimationFunction();
	}
}
