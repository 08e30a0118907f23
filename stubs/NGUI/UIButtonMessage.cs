// Stand-in for NGUI 2.x's UIButtonMessage: when its object is clicked (NGUI's event system sends
// it OnClick, or OnPress for the press triggers) it sends functionName to target by SendMessage,
// with its own object as the argument. No target means its own object.
using AnimationOrTween;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
            Send();
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress || trigger == (isPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse))
            Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
