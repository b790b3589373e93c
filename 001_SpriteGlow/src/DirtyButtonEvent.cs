/*
 * Event that carries a string type, which handlers compare to decide whether to react.
 */
using UnityEngine;
using WELRENIX.EventSystem;

public class DirtyButtonEvent : EventBase {
    public DirtyButtonEvent(string type) {
        Type = type;

    }

    public string Type { get; private set; }
}
