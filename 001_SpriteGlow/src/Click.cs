/*
 * Colors the object's material red at start, and green once a mouse press on it is released.
 */
using UnityEngine;

public class Click : MonoBehaviour {

    // Use this for initialization
    void Start () {
        renderer.material.color = Color.red;
    }
    
    void OnMouseUp () {
        renderer.material.color = Color.green;
    }

    void OnClick() {
        Debug.Log("PIKA PIKA");
    }
}
