/*
 * Hides three sprites on start. After fadeInTime seconds it fades them in together, and after a
 * further fadeOutTime seconds it fades them out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeSprite1 : MonoBehaviour {

    public FadingSprite brow, eyes, back;
    public float fadeInTime, fadeOutTime;
    
    void Awake()
    {
    }

    // Use this for initialization
	void Start () 
    {
        // Set to zero here so the sprites stay invisible during the first wait.
        brow.Alpha = 0.0f;
        eyes.Alpha = 0.0f;
        back.Alpha = 0.0f;
        
        StartCoroutine(IAmKarl());
	}

    private IEnumerator IAmKarl()
    {
        yield return new WaitForSeconds(fadeInTime);

        brow.FadeIn(1);
        eyes.FadeIn(1);
        back.FadeIn(1);

        yield return new WaitForSeconds(fadeOutTime);

        brow.FadeOut(1);
        eyes.FadeOut(1);
        back.FadeOut(1);
    }
}
