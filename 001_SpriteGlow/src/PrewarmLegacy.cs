using UnityEngine;

public class PrewarmLegacy : MonoBehaviour {
	ParticleEmitter emitter = new ParticleEmitter();
	float time = 3; // change to however long you want to simulated (in seconds).
	
	void Awake() {
		// Simulates one second per pass, so time = 3 gives three seconds of warm-up.
		for(int i = 0; i < time; i++) // do it to be sure the smoke has warmed up
			particleEmitter.Simulate(1);
	}
	
	void Update() { }
}
