using UnityEngine;

/// <summary>
/// A button that shows its highlight while the pointer is over it (NGUI sends OnHover).
/// </summary>
public class MouseOverButton : MonoBehaviour
{
    public GameObject highlight;

    private void OnHover(bool isOver)
    {
        if (highlight != null)
        {
            highlight.SetActive(isOver);
        }
    }
}
