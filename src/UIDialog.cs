using System;
using UnityEngine;

/// <summary>
/// Base of the popup dialogs. A dialog is made from its prefab, set up by its owner, then shown;
/// its controller (set on the prefab, else the one on its own object) brings it in. Closing it
/// raises OnClose once and dismisses it, and the dialog's object is destroyed when the dismiss
/// completes, also when a button dismisses the controller directly.
/// </summary>
public class UIDialog : MonoBehaviour
{
    public ControlStateController controller;

    /// <summary>
    /// Runs once, when the dialog is closed by Close or CloseImmediate.
    /// </summary>
    public Action OnClose;

    private bool _closed = false;

    private void Awake()
    {
        if (controller == null)
        {
            controller = GetComponent<ControlStateController>();
        }
        if (controller != null)
        {
            controller.OnDismissComplete += OnControllerDismissed;
        }
    }

    /// <summary>
    /// Activates the dialog and brings it in.
    /// </summary>
    public virtual void Show()
    {
        gameObject.SetActive(true);
        if (controller != null)
        {
            controller.BringIn();
        }
    }

    /// <summary>
    /// Raises OnClose and dismisses the dialog; without a controller it is destroyed at the end of
    /// the frame. A second call does nothing.
    /// </summary>
    public void Close()
    {
        if (!BeginClose())
        {
            return;
        }
        if (controller != null)
        {
            controller.Dismiss();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Raises OnClose and destroys the dialog at the end of the frame, with no dismiss transition.
    /// </summary>
    public void CloseImmediate()
    {
        if (BeginClose())
        {
            Destroy(gameObject);
        }
    }

    private bool BeginClose()
    {
        if (_closed)
        {
            return false;
        }
        _closed = true;
        if (OnClose != null)
        {
            OnClose();
        }
        return true;
    }

    private void OnControllerDismissed(ControlStateController dismissed)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Makes press and drag on item (a table row) reach target, so a drag that starts on the row
    /// still scrolls the table.
    /// </summary>
    public static void SetForwardEventsTarget(GameObject item, GameObject target)
    {
        ForwardDragEvents forward = item.GetComponent<ForwardDragEvents>();
        if (forward == null)
        {
            forward = item.AddComponent<ForwardDragEvents>();
        }
        forward.to = target;
    }

    /// <summary>
    /// Points every UIButtonMessageWithParam at or below item at target, calling functionName
    /// with param.
    /// </summary>
    public static void SetButtonMessageWithParamTarget(GameObject item, GameObject target, object param, string functionName)
    {
        foreach (UIButtonMessageWithParam button in item.GetComponentsInChildren<UIButtonMessageWithParam>(true))
        {
            button.target = target;
            button.userParam = param;
            button.functionName = functionName;
        }
    }
}
