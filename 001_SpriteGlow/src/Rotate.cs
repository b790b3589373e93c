/*
 * Spins the object around its own up axis every frame.
 */
using WELRENIX.Save;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Sound;
using WELRENIX.Controls;
using WELRENIX.Utility;
using WELRENIX.Persistent;
using WELRENIX.Animation;
using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public float rotationsPerMinute = 10.0f;

    // Update is called once per frame
    void Update () {
        // The value works as degrees per second: at 10, the object turns 10° each second, one full
        // turn every 36 s, and the minus sign reverses the turn.
        transform.Rotate (Vector3.up * Time.deltaTime * -rotationsPerMinute);
    }
}
