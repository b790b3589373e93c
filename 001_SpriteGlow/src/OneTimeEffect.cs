using System.Collections.Generic;
using WELRENIX.GameData.Serializables;
using WELRENIX.Utility;
using UnityEngine;

/// <summary>
/// Represents a one time effect which may be played when an item changes state
/// </summary>
public class OneTimeEffect : ItemStateChangedListener
{
	#region Private Fields

	private readonly List<ParticleSystem> m_particleSystems = new List<ParticleSystem>();
	private readonly List<ParticleEmitter> m_particleEmitters = new List<ParticleEmitter>();

	#endregion

	#region Public Fields

	public string FromState = string.Empty;
	public string ToState = string.Empty;

	#endregion

	#region Protected Methods

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected override void DoAwake()
	{
		// Get our particle systems.
		ParticleSystem[] particleSystemList = GetComponentsInChildren<ParticleSystem>();
		// Children are collected once at Awake; particles added later are not played.
		m_particleSystems.AddRange(particleSystemList);

		ParticleEmitter[] particleEmitterList = GetComponentsInChildren<ParticleEmitter>();
		m_particleEmitters.AddRange(particleEmitterList);
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Called when this item changes state.
	/// </summary>
	/// <param name="oldState">The state that this item transfers from.</param>
	/// <param name="newState">The new state that this item transfers to.</param>
	public override void OnStateChanged(ItemState oldState, ItemState newState)
	{
		// A null old state, as on the first state set, never plays the effect.
		if (oldState == null)
		{
			return;
		}

		// Plays only on the exact transition FromState to ToState; empty names match only empty
		// state IDs.
		if (FromState == oldState.ID && ToState == newState.ID)
		{
			m_particleEmitters.ForEach(e => e.Emit());
			m_particleSystems.ForEach(p => p.Play());
		}
	}
	#endregion
}
