/*
 * Text box state for the hidden position: activation marks it active and tweens its object to y =
 * HiddenY over speed seconds, keeping the current x and z, while deactivation only clears the
 * active flag.
 */
using UnityEngine;
using WELRENIX;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Save;
using WELRENIX.Sound;
using WELRENIX.Script;
using WELRENIX.Utility;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using Standard;
using WELRENIX.Collections;
using WELRENIX.State;
using WELRENIX.GUI;

public class TextBoxHidden : TextBoxState {
    
    public float HiddenY;


    // Use this for initialization
    void Start() {
        
    }

    public override void SetActive(float speed)
    {
        base.SetActive(speed);

        TweenPosition.Begin(this.gameObject, speed, new Vector3(transform.position.x, HiddenY, transform.position.z));
    }

    public override void SetInactive(float speed)
    {
        base.SetInactive(speed);
    }

}
