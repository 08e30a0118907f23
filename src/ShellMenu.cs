using System;
using UnityEngine;

/// <summary>
/// Base of the menus of the shell. ShellManager (the parent) calls Init once, then OnEnter and
/// OnExit as it moves between menus; Refresh rebuilds what the menu shows. A menu may have a
/// header whose tab headerIndex is shown.
/// </summary>
public class ShellMenu : MonoBehaviour
{
    public ShellManager parent;
    public ShellHeader header;
    public int headerIndex;

    public virtual void Init()
    {
        if (header != null)
        {
            header.Init();
        }
    }

    public virtual void OnEnter()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnExit()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the header's tab headerIndex.
    /// </summary>
    public virtual void Refresh()
    {
        if (header != null)
        {
            header.SetActiveTabIndex(headerIndex);
        }
    }

    /// <summary>
    /// Adds a row made from prefab to table, with drags on it scrolling the table, and lets setup
    /// fill in its T.
    /// </summary>
    protected void AddItemToTable<T>(GameObject prefab, UIVTable table, Action<T> setup) where T : Component
    {
        GameObject item = (GameObject)Instantiate(prefab);
        table.AddItem(item);
        SetForwardEventsTarget(item, table.gameObject);
        setup(item.GetComponent<T>());
    }

    public static void SetForwardEventsTarget(GameObject item, GameObject target)
    {
        UIDialog.SetForwardEventsTarget(item, target);
    }

    /// <summary>
    /// Points every button message at or below item at target.
    /// </summary>
    public static void SetButtonMessageTarget(GameObject item, GameObject target)
    {
        foreach (UIButtonMessage button in item.GetComponentsInChildren<UIButtonMessage>(true))
        {
            button.target = target;
        }
        foreach (UIButtonMessageWithParam button in item.GetComponentsInChildren<UIButtonMessageWithParam>(true))
        {
            button.target = target;
        }
    }

    /// <summary>
    /// As SetButtonMessageTarget, and the buttons that carry a value send param.
    /// </summary>
    public static void SetButtonMessageTarget(GameObject item, GameObject target, object param)
    {
        SetButtonMessageTarget(item, target);
        foreach (UIButtonMessageWithParam button in item.GetComponentsInChildren<UIButtonMessageWithParam>(true))
        {
            button.userParam = param;
        }
    }

    public static void SetButtonMessageWithParamTarget(GameObject item, GameObject target, object param, string functionName)
    {
        UIDialog.SetButtonMessageWithParamTarget(item, target, param, functionName);
    }
}
