/*
 * When OnClick is called, it logs the click and posts a DirtyButtonEvent carrying this object's
 * Type string.
 */
using WELRENIX.EventSystem;
using WELRENIX.Main;
using UnityEngine;

public class NguiClickDispatcher : WelrenixBase {
    public string Type = string.Empty;
    public void OnClick() {
        Debug.Log("Button has been clicked");
        EventManager.Instance.Post(new DirtyButtonEvent(Type));
    }
}
