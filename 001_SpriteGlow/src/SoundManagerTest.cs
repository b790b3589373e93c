/*
 * Test panel for the sound manager. Immediate-mode buttons load, play, mute, stop and unload the
 * five named clips, either all at once or only the selected clip, and can fade the selected clip
 * in or out. The clip names come from the constants in the nested Name class and fill the
 * selection grid, and m_selectedIndex picks which name the per-clip buttons act on. Escape quits
 * the application. A coroutine runs a scripted sequence: unload everything, reload, set the global
 * volume, mute, then play.
 */
using UnityEngine;
using System.Collections;
using WELRENIX.Sound;
using System.Collections.Generic;
using WELRENIX.StateMachine;

public class SoundManagerTest : MonoBehaviour {

    /// <summary>
    /// Field initializers run before this body, so the fade duration starts at 1 second, not the 0
    /// given below.
    /// </summary>
    public SoundManagerTest() {
        m_fadeDuration = 1.0f;
    }

    /// <summary>
    /// The order here sets both the rows of the selection grid and the order of every all-clips
    /// loop.
    /// </summary>
    private List<string> m_names = new List<string>() {
        Name.Test1, Name.Test2, Name.Test3, Name.Test4, Name.Test5
    };

    private int m_selectedIndex = 0;
    private float m_fadeDuration = 0;
    private bool mute;

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
       // GetKeyUp is true only on the frame the key is released, so this quits once.
       if (Input.GetKeyUp(KeyCode.Escape)) {
            Application.Quit();
       }
    }
    
    void OnGUI() {
          // Each button is tested on every OnGUI call and returns true only on the pass where it
          // was clicked.
          if(GUI.Button(new Rect(0, 0, 100, 50), "Load All")) {
               foreach (string name in m_names) {
                SoundManager.Instance.LoadClip(name);
           }
        }
          
         if(GUI.Button(new Rect(0, 50, 100, 50), "Play All")) {
            foreach (string name in m_names) {
                SoundManager.Instance.Play(name);
           }
        } 

        // Mute All toggles one shared flag and writes it to every clip, so any clip muted on its
        // own is overwritten to match.
        if(GUI.Button(new Rect(0, 100, 100, 50), "Mute All")) {
            mute = !mute;
               foreach (string name in m_names) {
                var s = SoundManager.Instance.GetLoadedClip(name);
                s.Mute = mute;
              }
        }
                if(GUI.Button(new Rect(0, 150, 100, 50), "Stop All")) {
               foreach (string name in m_names) {
                SoundManager.Instance.Stop(name);
           }
        }
            
            if(GUI.Button(new Rect(0, 200, 100, 50), "Unload All")) {
                SoundManager.Instance.UnloadAll();
            }

            // The per-clip controls start at x 200, beside the 100-wide column of all-clip
            // buttons.
            DrawSoundButtons(200);

            // Starts the scripted sequence below, which does all its work before its single yield.
            if (GUI.Button(new Rect(500, 0, 150, 50), "Example")) {
                 StartCoroutine(ExampleRoutine());
            }
        }

        IEnumerator ExampleRoutine() {
            // STOP everything, and Unload all sounds.
            SoundManager.Instance.UnloadAll();

            // Load up all the clips
            foreach (string clip in m_names) {
                SoundManager.Instance.LoadClip(clip);
            }

            // Volume is set before muting, and muting comes before Play, so the clips start
            // playing silently.
            SoundManager.Instance.GlobalVolume = 1.0f;

            // Mute them all
            foreach (string clip in m_names) {
                var sc = SoundManager.Instance.GetLoadedClip(clip);
                sc.Mute = true;
            }

            foreach (string clip in m_names) {
                SoundManager.Instance.Play(clip);
            }

            // The only yield comes after all the work, so every step above runs in the frame that
            // StartCoroutine is called.
            yield return null;
        }

    #region Top_Testing_Methods_Region

        /// <summary>
        /// Draws a one-column selection grid of the clip names at xOffset and, 150 pixels to its
        /// right, buttons stacked 50 pixels apart that act on the selected name.
        /// </summary>
        private void DrawSoundButtons(int xOffset) {        
            // SelectionGrid returns the clicked row, or the index it was given when nothing is
            // clicked, so the selection carries over between frames.
            m_selectedIndex = GUI.SelectionGrid(new Rect(xOffset, 0, 100, 250), m_selectedIndex, m_names.ToArray(), 1);

            int yOffset = 0;
            if (GUI.Button(new Rect(xOffset + 150, yOffset, 120, 50), "Load Selected")) {
                SoundManager.Instance.LoadClip(m_names[m_selectedIndex]);
            }

            yOffset+= 50;
            if (GUI.Button(new Rect(xOffset + 150, yOffset, 120, 50), "Play Selected")) {
               SoundManager.Instance.Play(m_names[m_selectedIndex]);
            }

            yOffset+= 50;
            if (GUI.Button(new Rect(xOffset + 150, yOffset, 120, 50), "Pause Selected")) {
               SoundManager.Instance.Pause(m_names[m_selectedIndex]);
            }

            yOffset+= 50;
            if (GUI.Button(new Rect(xOffset + 150, yOffset, 120, 50), "Mute Selected")) {
               // Flips only the selected clip's own mute flag, separate from the shared flag used
               // by Mute All.
               var clip = SoundManager.Instance.GetLoadedClip(m_names[m_selectedIndex]);
               clip.Mute = !clip.Mute;
            }

            yOffset+= 50;
            if (GUI.Button(new Rect(xOffset + 150, yOffset, 120, 50), "Stop Selected")) {
               SoundManager.Instance.Stop(m_names[m_selectedIndex]);
            }

            yOffset+= 50;
            if (GUI.Button(new Rect(xOffset + 150, yOffset, 120, 50), "Unload Selected")) {
               SoundManager.Instance.UnloadClip(m_names[m_selectedIndex]);
            }

            yOffset+= 50;
            if (GUI.Button(new Rect(xOffset + 150, yOffset, 120, 50), "Fade In Selected")) {
               // Fade in and fade out differ only in the first argument, 1 versus 0; both use the
               // slider's duration and sit on the same row.
               SoundManager.Instance.AddClipState(m_names[m_selectedIndex], new FadeClipState(1.0f, m_fadeDuration));
            }

            if (GUI.Button(new Rect(xOffset + 270, yOffset, 120, 50), "Fade Out Selected")) {
               SoundManager.Instance.AddClipState(m_names[m_selectedIndex], new FadeClipState(0.0f, m_fadeDuration));
            }

            // The slider sits under the fade row and keeps the duration between 0.1 and 10
            // seconds; the constructor's starting value of 1 falls inside that range.
            m_fadeDuration = GUI.HorizontalSlider(new Rect(xOffset + 150, yOffset + 50, 200, 50), m_fadeDuration, 0.1f, 10.0f);
        }

        /// <summary>
        /// Constants give each clip name a single spelling, and abstract stops the holder from
        /// being instantiated.
        /// </summary>
        private abstract class Name
        {
            public const string Test1 = "Test1";
            public const string Test2 = "Test2";
            public const string Test3 = "Test3";
            public const string Test4 = "Test4";
            public const string Test5 = "Test5";
        }

    #endregion
}
