/*
 * Lets a child widget pass press and drag input to an enclosing UIXTable. If the table also
 * carries a ForwardDragEvents, the input goes on to that component's target. The table is found
 * once, at Start. Input is ignored while this component is disabled, its own object is inactive,
 * or no table was found.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Scripts/UI/Drag XTable")]
public class UIDragXTable : MonoBehaviour {
    public UIXTable draggableTable;
    ForwardDragEvents forward;

    /// <summary>
    /// Only looks up the table when none is assigned; forward is then found on the table either way.
    /// </summary>
    void Start() {
        if (draggableTable == null) {
            // Searches up the hierarchy, so the table must be an ancestor.
            draggableTable = NGUITools.FindInParents<UIXTable>(this.gameObject);
        }
        if (draggableTable != null) {
            forward = draggableTable.GetComponent<ForwardDragEvents>();
        }
    }

    void OnPress(bool pressed) {
        // activeSelf checks only this object's own flag, not its parents'.
        if (enabled && gameObject.activeSelf && draggableTable != null) {
            // The table handles the input before the forwarder relays it.
            draggableTable.OnPress(pressed);
            if (forward != null) {
                forward.OnPress(pressed);
            }
        }
    }
	
    void OnDrag(Vector2 delta) {
        if (enabled && gameObject.activeSelf && draggableTable != null) {
            draggableTable.OnDrag(delta);
            if (forward != null) {
                forward.OnDrag(delta);
            }
        }
    }
}
