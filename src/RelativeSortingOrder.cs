using UnityEngine;

/// <summary>
/// Keeps the renderer on this object drawn offset steps above the nearest renderer among its
/// parents, so a row moved into another list still draws over that list.
/// </summary>
public class RelativeSortingOrder : MonoBehaviour
{
    public int offset = 1;

    private void Start()
    {
        UpdateSortingOrder();
    }

    public void UpdateSortingOrder()
    {
        Renderer own = GetComponent<Renderer>();
        if (own == null)
        {
            return;
        }
        Renderer below = UIHelpers.FindInParents<Renderer>(gameObject);
        own.sortingOrder = (below != null ? below.sortingOrder : 0) + offset;
    }
}
