using UnityEngine;

public class AlterPlaybackForASequence : MonoBehaviour 
{
	public USSequencer sequence;

	private float runningTime = 0;

	void Update() 
	{
		runningTime += Time.deltaTime;

		// Don't do anything if we don't have a sequence referenced
		// OR
		// We are running in the game for more than 5 seconds...
		if(!sequence || runningTime > 5)
			return;

		// Lowers PlaybackRate by 1 per second of play, about 5 in total.
		sequence.PlaybackRate -= Time.deltaTime * 1;
	}
}
