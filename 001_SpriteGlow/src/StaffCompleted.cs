/*
 * Plays a staff-fusion sequence on its own from Start, with no outside trigger: the orb, thorn and
 * staff pieces fade in and animate, then burst effects fire, and the pieces fade out as the
 * assembled staff fades in. Awake caches the four MeshFader components, and Start, which Unity
 * runs after Awake, sets their alpha to zero before the sequence begins. The Attach coroutine runs
 * for 11.7 seconds in total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;
using WELRENIX.Utility;

public class StaffCompleted : MonoBehaviour
{

    public GameObject orb;
    public GameObject thorn;
    public GameObject staff;

    public GameObject realStaff;

    public GameObject sublimeWallop1;
    public GameObject sublimeWallop2;
    public GameObject sublimeWallop3;
    public GameObject sublimeWallop4;
    public GameObject sublimeWallop5;
    public GameObject sublimeWallop6;
    public GameObject sublimeWallop7;

    public GameObject orbFX;
    public ParticleSystem thornFX;

    public GameObject godBeams;
    public ParticleSystem godBeam2;
    public ParticleSystem pulseEnergy;

    private MeshFader m_fader;
    private MeshFader m_fader2;
    private MeshFader m_fader3;
    private MeshFader m_fader4;

    void Awake()
    {
        m_fader = orb.GetComponent<MeshFader>();
        m_fader2 = thorn.GetComponent<MeshFader>();
        m_fader3 = staff.GetComponent<MeshFader>();
        m_fader4 = realStaff.GetComponent<MeshFader>();
    }
    void Start()
    {

        m_fader.Alpha = 0.0f;
        m_fader2.Alpha = 0.0f;
        m_fader3.Alpha = 0.0f;
        m_fader4.Alpha = 0.0f;

        // A speed of 0.52 stretches each of the three clips to about 1.9 times its length; a
        // 3-second clip plays for about 5.8 seconds.
        orb.animation["OrbAnim"].speed = 0.52f;
        thorn.animation["ThornAnim"].speed = 0.52f;
        staff.animation["StaffAnim"].speed = 0.52f;

        // Because it is started by name, the coroutine can also be stopped by name with
        // StopCoroutine.
        StartCoroutine("Attach");

    }

    protected IEnumerator Attach()
    {

        m_fader3.FadeIn(0.2f);
        staff.animation.Play();
        m_fader2.FadeIn(0.5f);
        m_fader.FadeIn(0.5f);
        orb.animation.Play();
        thorn.animation.Play();

        yield return new WaitForSeconds(5.7f);

        // The first burst fires 5.7 seconds in, and the fuse follows 0.3 seconds later at the
        // 6-second mark.
        sublimeWallop1.particleEmitter.emit = true;

        yield return new WaitForSeconds(0.3f);

        animation.Play("StaffFused");

        orbFX.particleEmitter.emit = false;
        thornFX.enableEmission = false;
        pulseEnergy.enableEmission = true;
        godBeam2.enableEmission = true;

        sublimeWallop2.particleEmitter.emit = true;
        sublimeWallop3.particleEmitter.emit = true;
        sublimeWallop4.particleEmitter.emit = true;
        sublimeWallop5.particleEmitter.emit = true;
        sublimeWallop6.particleEmitter.emit = true;
        sublimeWallop7.particleEmitter.emit = true;

        godBeams.particleEmitter.emit = true;
        // The three piece faders and the real staff fader share the 0.2-second argument, so the
        // pieces fade out over the same span in which the real staff fades in.
        m_fader.FadeOut(0.2f);
        m_fader2.FadeOut(0.2f);
        m_fader3.FadeOut(0.2f);
        m_fader4.FadeIn(0.2f);

        yield return new WaitForSeconds(0.2f);

        // Burst 1 emits for 0.2 seconds, while bursts 2 to 7 emit for 0.7 seconds, covering both
        // this wait and the next.
        sublimeWallop1.particleEmitter.emit = false;

        yield return new WaitForSeconds(0.5f);

        sublimeWallop2.particleEmitter.emit = false;
        sublimeWallop3.particleEmitter.emit = false;
        sublimeWallop4.particleEmitter.emit = false;
        sublimeWallop5.particleEmitter.emit = false;
        sublimeWallop6.particleEmitter.emit = false;
        sublimeWallop7.particleEmitter.emit = false;

        animation.CrossFade("StaffPosition", 1.5f);
        godBeam2.enableEmission = false;

        yield return new WaitForSeconds(3);

        pulseEnergy.enableEmission = false;
        godBeams.particleEmitter.emit = false;

        yield return new WaitForSeconds(2);

        animation.Play("StaffCompletedInv");
    }
}
