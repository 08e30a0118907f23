// Stand-in for NGUI 2.x's UIButtonMessage: when its object is clicked (NGUI's event system sends
// it OnClick) it sends functionName to target by SendMessage, with its own object as the argument.
// No target means its own object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
