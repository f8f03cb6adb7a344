/*
 * Connects four treatment buttons to click callbacks through the event dispatcher and links three
 * correct-answer animations to the first three buttons. Awake registers the listeners, Start fills
 * unset animation links, and OnDestroy removes the listeners and clears the callbacks. Activate
 * enables the buttons' colliders, shows the object and hides the animations.
 */
using UnityEngine;
using Dranorel.Event;

public class TreatmentButtons : MonoBehaviour {

    public TreatmentIcon Treat1;
    public TreatmentIcon Treat2;
    public TreatmentIcon Treat3;
    public TreatmentIcon Treat4;

    public CorrectIconAnim Correct1;
    public CorrectIconAnim Correct2;
    public CorrectIconAnim Correct3;

    /// <summary>
    /// Raised by the first three buttons through _buttonClick, which reads the field at each click.
    /// </summary>
    public Dranorel.Callback<GameObject> ButtonClick;
    public Dranorel.Callback<GameObject> ReferClick;

    private void Awake() {
        Dispatcher.Listen(Dranorel.Event.Input.OnClick, Treat1.Button.gameObject, _buttonClick, true);
        Dispatcher.Listen(Dranorel.Event.Input.OnClick, Treat2.Button.gameObject, _buttonClick, true);
        Dispatcher.Listen(Dranorel.Event.Input.OnClick, Treat3.Button.gameObject, _buttonClick, true);
        // Unlike the first three, the fourth button registers ReferClick's current delegate
        // directly, so a handler assigned to ReferClick later is not the one the dispatcher holds.
        Dispatcher.Listen(Dranorel.Event.Input.OnClick, Treat4.Button.gameObject, ReferClick, true);
    }

    private void Start() {
        // Only null links are filled, so links set beforehand are kept.
        if (Correct1.LinkedIcon == null) {
            Correct1.LinkedIcon = Treat1.Sprite;
        }
        if (Correct1.LinkedLabel == null) {
            Correct1.LinkedLabel = Treat1.Label;
        }

        if (Correct2.LinkedIcon == null) {
            Correct2.LinkedIcon = Treat2.Sprite;
        }
        if (Correct2.LinkedLabel == null) {
            Correct2.LinkedLabel = Treat2.Label;
        }

        if (Correct3.LinkedIcon == null) {
            Correct3.LinkedIcon = Treat3.Sprite;
        }
        if (Correct3.LinkedLabel == null) {
            Correct3.LinkedLabel = Treat3.Label;
        }
    }

    private void OnDestroy() {
        ButtonClick = null;

        // Each removal passes the same button and handler used in Awake.
        Dispatcher.Remove(Dranorel.Event.Input.OnClick, Treat1.Button.gameObject, _buttonClick);
        Dispatcher.Remove(Dranorel.Event.Input.OnClick, Treat2.Button.gameObject, _buttonClick);
        Dispatcher.Remove(Dranorel.Event.Input.OnClick, Treat3.Button.gameObject, _buttonClick);
        Dispatcher.Remove(Dranorel.Event.Input.OnClick, Treat4.Button.gameObject, ReferClick);
        ReferClick = null;
    }

    public void Activate() {
        Treat1.Button.collider.enabled = true;
        Treat2.Button.collider.enabled = true;
        Treat3.Button.collider.enabled = true;
        Treat4.Button.collider.enabled = true;

        gameObject.SetActive(true);

        Correct1.SetActive(false);
        Correct2.SetActive(false);
        Correct3.SetActive(false);
    }

    public void Deactivate() {
        Treat1.Button.collider.enabled = false;
        Treat2.Button.collider.enabled = false;
        Treat3.Button.collider.enabled = false;
        Treat4.Button.collider.enabled = false;
    }

    private void _buttonClick(GameObject go) {
        // A click with no ButtonClick subscriber is ignored.
        if (ButtonClick != null) {
            ButtonClick(go);
        }
    }

    /// <summary>
    /// Leaves collider states unchanged.
    /// </summary>
    public void Disable() {
        gameObject.SetActive(false);
    }
}
