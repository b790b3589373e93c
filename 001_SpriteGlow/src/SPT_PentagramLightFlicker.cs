/*
 * Flickers the attached light between minIntensity and maxIntensity using Perlin noise. The random
 * start offset keeps several such lights from flickering in step.
 */
using UnityEngine;
using WELRENIX.Utility.Extensions;

[RequireComponent(typeof(Light))]
public class SPT_PentagramLightFlicker : MonoBehaviour {

	private float random;

    public float minIntensity = 0.25f;
    public float maxIntensity = 0.5f;

	void Start()
	{
		random = Random.Range(0.0f, 65535.0f);
	}
	
	void Update() 
    {
		float noise = Mathf.PerlinNoise(random, Time.time * 6f);
		light.intensity = Mathf.Lerp(minIntensity, maxIntensity, noise);
	}
}
