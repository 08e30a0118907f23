/*
 * Relays press and drag messages to the object in `to`, and does nothing while it is unassigned or
 * destroyed.
 */
using UnityEngine;

public class ForwardDragEvents : MonoBehaviour {
    public GameObject to;
    
    public void OnPress(bool pressed) {
        if (to) {
            // DontRequireReceiver means a target with no handler is not an error.
            to.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void OnDrag(Vector2 delta) {
        if (to) {
            to.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
    }
}
