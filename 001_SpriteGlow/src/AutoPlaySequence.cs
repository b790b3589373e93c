using UnityEngine;

public class AutoPlaySequence : MonoBehaviour 
{
	public USSequencer sequence;
	
	public float delay = 1;
	
	private float currentTime = 0;
	private bool hasPlayed = false;
	
	void Start()
	{
		if(!sequence)
		{
			Debug.LogError("You have added an AutoPlaySequence, however you haven't assigned it a sequence", gameObject);
			return;
		}
	}
	
	void Update()
	{
		// Lets return out if we already played once.
		// we don't want to keep re-triggering the cutscene...
		if(hasPlayed)
			return;
				
		currentTime += Time.deltaTime;
		// Checking sequence keeps a missing reference from throwing; hasPlayed stays false, so it
		// retries every frame.
		if(currentTime >= delay && sequence)
		{
			sequence.Play();
			hasPlayed = true;
		}
	}
}
