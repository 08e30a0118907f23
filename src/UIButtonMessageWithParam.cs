using UnityEngine;

/// <summary>
/// A button message that carries a value: when its object is clicked it sends functionName to
/// target (its own object when none) with userParam as the argument.
/// </summary>
public class UIButtonMessageWithParam : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    public object userParam;

    private void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, userParam, SendMessageOptions.DontRequireReceiver);
    }
}
