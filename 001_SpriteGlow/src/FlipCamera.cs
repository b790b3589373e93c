/*
 * When the on-screen Flip button is pressed, mirrors the main camera's view horizontally by
 * scaling the x axis of its projection matrix by -1.
 */
using UnityEngine;

public class FlipCamera : MonoBehaviour {

    int orientation = 1;

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void OnGUI() {
        if(GUI.Button(new Rect(0, 0, 100, 50), "Flip")) {
            # region Old Way of Matrix
                // The current matrix is read back each time, so a second press multiplies by the
                // same scale again and restores the unflipped view.
                Matrix4x4 projectionMatrix = Camera.main.projectionMatrix;
                    orientation = -1;
                    projectionMatrix *= Matrix4x4.Scale(new Vector3(orientation, 1, 1));
                    Camera.main.projectionMatrix = projectionMatrix;
            # endregion
        }
    }
}
