/*
 * Moves an object between its starting local position and a target point each time a posted
 * DirtyButtonEvent matches its configured type. Start records the starting position and
 * subscribes, and OnDestroy unsubscribes the same handler. Each matching event flips the showing
 * flag and starts a position tween lasting duration seconds.
 */
using UnityEngine;
using WELRENIX.EventSystem;

public class DirtyButtonHandler : MonoBehaviour {
    // Use this for initialization
    void Start () {
        startingPos = transform.localPosition;
        EventManager.Instance.Subscribe<DirtyButtonEvent>(onButtonClick);
    }

    void OnDestroy () {
        EventManager.Instance.Unsubscribe<DirtyButtonEvent>(onButtonClick);
    }

    private void onButtonClick(DirtyButtonEvent e) {
        if (e.Type == TriggerOnWhatType) {
            showing = !showing;
            if (showing)
                {
                    // The tween target always has z 0, whatever the starting z was.
                    TweenPosition.Begin(gameObject, duration, new Vector3(TweenToX, TweenToY, 0));
                }
                else {
                    TweenPosition.Begin(gameObject, duration, startingPos);
                }

        }
    }

    public string TriggerOnWhatType = string.Empty;
    public float duration = 1.0f;
    public float TweenToX, TweenToY;
    private bool showing;
    private Vector3 startingPos;

}
