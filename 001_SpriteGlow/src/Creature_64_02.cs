/*
 * On Start, sets the idle clip to 0.8 speed and plays the default animation.
 */
using UnityEngine;

public class Creature_64_02 : MonoBehaviour {
	
	void Start() {
		animation["Creature_64_2_idle"].speed = 0.8f;
		animation.Play();
	}
}
