using UnityEngine;

public class BasicCharacterControls : MonoBehaviour 
{
	public USSequencer cutscene;
	
	public float strength = 10;
	
	void Update()
	{
		// If we have a reference to a uSequencer cutscene, and it is playing the cutscene...
		// Lets return out of the method so user input wont work while in the cutscene.
		// We will pick it back up once the cutscene completes!
		if(cutscene && cutscene.IsPlaying)
			return;
		
		// Scaled by frame time so force per second stays near strength; W and S push along local
		// x, A and D along local z.
		float force = strength * Time.deltaTime;
		
		if(Input.GetKey(KeyCode.W))
			rigidbody.AddRelativeForce(-force, 0, 0);
		if(Input.GetKey(KeyCode.S))
			rigidbody.AddRelativeForce(force, 0, 0);
		if(Input.GetKey(KeyCode.A))
			rigidbody.AddRelativeForce(0, 0, -force);
		if(Input.GetKey(KeyCode.D))
			rigidbody.AddRelativeForce(0, 0, force);
	}
}
