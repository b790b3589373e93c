/*
 * Fades three FadingSprite parts in and then out once: Start zeroes their Alpha and launches
 * IAmKarl, which waits fadeInTime, fades them in, waits fadeOutTime, then fades them out.
 */
using System.Collections;
using UnityEngine;

public class FadeSprite : MonoBehaviour
{
    // Fields
    public FadingSprite brow;
    public FadingSprite eyes;
    public FadingSprite back;
    public float fadeInTime;
    public float fadeOutTime;

    // Methods
    private void Awake() { return; }

    private void Start()
    {
        brow.Alpha = 0f;
        eyes.Alpha = 0f;
        back.Alpha = 0f;
        StartCoroutine(IAmKarl());
    }

    private IEnumerator IAmKarl()
    {
        yield return new WaitForSeconds(fadeInTime);
        brow.FadeIn(1f);
        eyes.FadeIn(1f);
        back.FadeIn(1f);
        // fadeOutTime is counted from the fade-in call: fadeInTime 2 and fadeOutTime 3 give a
        // fade-out call at 5 s.
        yield return new WaitForSeconds(fadeOutTime);
        brow.FadeOut(1f);
        eyes.FadeOut(1f);
        back.FadeOut(1f);
        yield break;
    }
}
