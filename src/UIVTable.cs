using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical scrolling list of rows, each row an object kept under an optional string id. Rows
/// are children of the table, stacked downwards from its origin in list order, each as tall as
/// its widgets; dragging or SetScrollY moves them up within the rows' height beyond viewHeight.
/// </summary>
public class UIVTable : MonoBehaviour
{
    /// <summary>
    /// The height of the visible area.
    /// </summary>
    public float viewHeight;

    private readonly List<GameObject> _items = new List<GameObject>();
    private readonly List<string> _ids = new List<string>();
    private float _scrollY = 0f;
    private float _contentHeight = 0f;

    /// <summary>
    /// Starts the table empty and scrolled to the top.
    /// </summary>
    public void Init()
    {
        Clear();
        ScrollToTop();
    }

    /// <summary>
    /// Destroys every row.
    /// </summary>
    public void Clear()
    {
        foreach (GameObject item in _items)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
        _items.Clear();
        _ids.Clear();
        Reposition();
    }

    public void AddItem(GameObject item)
    {
        InsertItem(item, _items.Count, null);
    }

    public void AddItem(GameObject item, string id)
    {
        InsertItem(item, _items.Count, id);
    }

    public void InsertItem(GameObject item, int index)
    {
        InsertItem(item, index, null);
    }

    /// <summary>
    /// Puts item into the list at index (0 is the top) under id; an index past the end puts it
    /// last (a row moved down has left its old place).
    /// </summary>
    public void InsertItem(GameObject item, int index, string id)
    {
        index = Mathf.Min(index, _items.Count);
        _items.Insert(index, item);
        _ids.Insert(index, id);
        item.transform.parent = transform;
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = Vector3.one;
        Reposition();
    }

    /// <summary>
    /// Sets index to the position of the row with id and returns true; false, leaving index, when
    /// there is none.
    /// </summary>
    public bool Find(string id, ref int index)
    {
        int found = _ids.IndexOf(id);
        if (found < 0)
        {
            return false;
        }
        index = found;
        return true;
    }

    /// <summary>
    /// Takes the row with id out of the list and destroys it; nothing when there is none.
    /// </summary>
    public void RemoveItem(string id)
    {
        GameObject item = RemoveItemKeepInstance(id);
        if (item != null)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// Takes the row at index out of the list and destroys it.
    /// </summary>
    public void RemoveItem(int index)
    {
        GameObject item = _items[index];
        _items.RemoveAt(index);
        _ids.RemoveAt(index);
        Reposition();
        if (item != null)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// Takes the row with id out of the list and returns it, still alive, so it can be inserted
    /// again; null when there is none.
    /// </summary>
    public GameObject RemoveItemKeepInstance(string id)
    {
        int index = _ids.IndexOf(id);
        if (index < 0)
        {
            return null;
        }
        GameObject item = _items[index];
        _items.RemoveAt(index);
        _ids.RemoveAt(index);
        Reposition();
        return item;
    }

    /// <summary>
    /// The row with id, or null.
    /// </summary>
    public GameObject GetItemInstance(string id)
    {
        int index = _ids.IndexOf(id);
        return index < 0 ? null : _items[index];
    }

    /// <summary>
    /// The row at index (0 is the top).
    /// </summary>
    public GameObject GetItemInstance(int index)
    {
        return _items[index];
    }

    public string GetItemId(int index)
    {
        return _ids[index];
    }

    public int GetItemsCount()
    {
        return _items.Count;
    }

    public void ScrollToTop()
    {
        SetScrollY(0f);
    }

    /// <summary>
    /// Scrolls so that y of the rows' height is above the top, kept between 0 and the height
    /// beyond the visible area.
    /// </summary>
    public void SetScrollY(float y)
    {
        _scrollY = Mathf.Clamp(y, 0f, Mathf.Max(0f, _contentHeight - viewHeight));
        Reposition();
    }

    /// <summary>
    /// A drag upwards (positive y) scrolls further down the list.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        SetScrollY(_scrollY + delta.y);
    }

    private void Reposition()
    {
        float top = _scrollY;
        foreach (GameObject item in _items)
        {
            if (item == null)
            {
                continue;
            }
            item.transform.localPosition = new Vector3(0f, top, 0f);
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, item.transform);
            item.transform.localPosition = new Vector3(0f, top - (bounds.max.y - top), 0f);
            top -= bounds.size.y;
        }
        _contentHeight = _scrollY - top;
    }
}
