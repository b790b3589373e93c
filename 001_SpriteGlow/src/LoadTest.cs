/*
 * Shows a button that loads the scene named Room1 when pressed.
 */
using UnityEngine;

public class LoadTest : MonoBehaviour {

    
    void OnGUI () {
        if (GUI.Button(new Rect(0, 0, 150, 50), "Load Room1"))
        {
            Application.LoadLevel("Room1");
        }
    }
}
