/*
 * Exercises the event manager. Start subscribes Handler overloads for two event types, posts a
 * TestEvent at once, then posts null. Buttons post delayed events and subscribe or unsubscribe the
 * AnotherEvent handler, and OnDestroy removes both subscriptions. Each handler logs the event's
 * text with Time.time, so the delays can be checked in the log.
 */
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.StateMachine;
using System;
using WELRENIX.Main;

public class TestEventManager : MonoBehaviour {
    // Use this for initialization
    void Start () {
        EventManager.Instance.Subscribe<TestEvent>(Handler);
        EventManager.Instance.Subscribe<AnotherEvent>(Handler);

        EventManager.Instance.Post(new TestEvent("This message better show."));

        EventManager.Instance.Post(null);
    }

    void OnDestroy () {
        EventManager.Instance.Unsubscribe<TestEvent>(Handler);
        EventManager.Instance.Unsubscribe<AnotherEvent>(Handler);
    }
    
    // Update is called once per frame
    void Update () {

    }

    public void OnGUI() {
        if (GUI.Button(new Rect(0, 0, 150, 50), "Post AnotherEvent")) {
            // The later post has the shorter delay argument, 1 versus 2, so the logged times show
            // whether delivery follows the delay or the order of posting.
            EventManager.Instance.Post(new AnotherEvent(), 2.0f);
            EventManager.Instance.Post(new TestEvent("before!"), 1.0f);
        }

        if (GUI.Button(new Rect(0, 50, 150, 50), "Subscribe")) {
            EventManager.Instance.Subscribe<AnotherEvent>(Handler);
        }

        if (GUI.Button(new Rect(0, 100, 150, 50), "Unsubscribe")) {
            EventManager.Instance.Unsubscribe<AnotherEvent>(Handler);
        }
    }

    public void Handler(TestEvent theEvent) {
        UnityEngine.Debug.Log(theEvent.Message + " - Time: " + Time.time);
    }

    public void Handler(AnotherEvent theEvent) {
        UnityEngine.Debug.Log(theEvent.Name + " - Time: " + Time.time);
    }
}
 
public class TestEvent : EventBase {
    public TestEvent(string message) {
        Message = message;

    }

    public string Message { get; private set; }
}

public class AnotherEvent : EventBase {
    
}
