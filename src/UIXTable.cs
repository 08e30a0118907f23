using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table of columns that scrolls sideways: columns sit left to right from the table's origin,
/// each as wide as its widest item, with its items stacked downwards. One cell can be selected;
/// SelectionChangeEvent tells listeners when a selection is set with notify. A drag between a
/// press and its release scrolls the columns within their width beyond viewWidth.
/// </summary>
public class UIXTable : MonoBehaviour
{
    private class Cell
    {
        public GameObject item;
        public object id;
    }

    /// <summary>
    /// The width of the visible area.
    /// </summary>
    public float viewWidth;

    public event Action SelectionChangeEvent;

    private readonly List<List<Cell>> _columns = new List<List<Cell>>();
    private int _selectedColumn = -1;
    private int _selectedRow = -1;
    private float _scrollX = 0f;
    private float _contentWidth = 0f;
    private bool _pressed = false;

    /// <summary>
    /// Adds an empty column on the right and returns its index.
    /// </summary>
    public int AddColumn()
    {
        _columns.Add(new List<Cell>());
        return _columns.Count - 1;
    }

    public int GetColumnsCount()
    {
        return _columns.Count;
    }

    /// <summary>
    /// Destroys every item, removes every column, clears the selection and scrolls back to the
    /// left.
    /// </summary>
    public void Clear()
    {
        foreach (List<Cell> column in _columns)
        {
            foreach (Cell cell in column)
            {
                if (cell.item != null)
                {
                    Destroy(cell.item);
                }
            }
        }
        _columns.Clear();
        _selectedColumn = -1;
        _selectedRow = -1;
        _scrollX = 0f;
        Reposition();
    }

    public void AddItem(GameObject item)
    {
        AddItem(item, 0, null);
    }

    public void AddItem(GameObject item, int column)
    {
        AddItem(item, column, null);
    }

    /// <summary>
    /// Puts item under the others of column, kept with id.
    /// </summary>
    public void AddItem(GameObject item, int column, object id)
    {
        InsertItem(item, column, _columns[column].Count, id);
    }

    /// <summary>
    /// Puts item at row of column (0 is the top), kept with id.
    /// </summary>
    public void InsertItem(GameObject item, int column, int row, object id)
    {
        _columns[column].Insert(row, new Cell { item = item, id = id });
        item.transform.parent = transform;
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = Vector3.one;
        Reposition();
    }

    /// <summary>
    /// Selects the cell at column and row; with notify, SelectionChangeEvent is raised.
    /// </summary>
    public void SetSelection(int column, int row, bool notify = false)
    {
        _selectedColumn = column;
        _selectedRow = row;
        if (notify && SelectionChangeEvent != null)
        {
            SelectionChangeEvent();
        }
    }

    /// <summary>
    /// The selected column and row, both -1 when nothing is selected.
    /// </summary>
    public void GetSelection(ref int column, ref int row)
    {
        column = _selectedColumn;
        row = _selectedRow;
    }

    public int GetSelectedColumn()
    {
        return _selectedColumn;
    }

    /// <summary>
    /// The id kept with the selected item; null when nothing, or no item, is selected there.
    /// </summary>
    public object GetSelectedItemId()
    {
        if (_selectedColumn < 0 || _selectedColumn >= _columns.Count)
        {
            return null;
        }
        List<Cell> column = _columns[_selectedColumn];
        return _selectedRow >= 0 && _selectedRow < column.Count ? column[_selectedRow].id : null;
    }

    public void OnPress(bool pressed)
    {
        _pressed = pressed;
    }

    /// <summary>
    /// While pressed, a drag to the left (negative x) scrolls towards the columns on the right.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        if (!_pressed)
        {
            return;
        }
        _scrollX = Mathf.Clamp(_scrollX - delta.x, 0f, Mathf.Max(0f, _contentWidth - viewWidth));
        Reposition();
    }

    private void Reposition()
    {
        float left = -_scrollX;
        foreach (List<Cell> column in _columns)
        {
            float top = 0f;
            float width = 0f;
            foreach (Cell cell in column)
            {
                if (cell.item == null)
                {
                    continue;
                }
                Transform t = cell.item.transform;
                t.localPosition = new Vector3(left, top, 0f);
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, t);
                t.localPosition = new Vector3(left + (left - bounds.min.x), top + (top - bounds.max.y), 0f);
                top -= bounds.size.y;
                width = Mathf.Max(width, bounds.size.x);
            }
            left += width;
        }
        _contentWidth = left + _scrollX;
    }
}
