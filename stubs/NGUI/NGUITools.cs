// Stand-in for NGUI 2.x's NGUITools, NGUIMath and UICamera: the lookups and widget bounds that
// scripts ask for. A widget covers its localScale (its size in pixels) around its position.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>The first T on go or on one of its parents; null if none.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T found = t.gameObject.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>The first active camera that draws the given layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera camera in Object.FindObjectsOfType<Camera>())
            if ((camera.cullingMask & (1 << layer)) != 0)
                return camera;
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>The world-space box around every active widget at or below trans.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
            return new Bounds(trans.position, Vector3.zero);
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = -min;
        foreach (UIWidget widget in widgets)
            for (int corner = 0; corner < 4; corner++)
            {
                Vector3 p = widget.transform.TransformPoint(new Vector3(corner % 2 - 0.5f, corner / 2 - 0.5f, 0f));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
        return new Bounds((min + max) * 0.5f, max - min);
    }

    /// <summary>The box around every active widget at or below child, in root's local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        Bounds world = CalculateAbsoluteWidgetBounds(child);
        Vector3 a = root.InverseTransformPoint(world.min);
        Vector3 b = root.InverseTransformPoint(world.max);
        Vector3 min = Vector3.Min(a, b);
        Vector3 max = Vector3.Max(a, b);
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

/// <summary>Sends touches to the UI objects that its camera sees.</summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The first active UICamera whose camera draws the given layer.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        foreach (UICamera uiCamera in Object.FindObjectsOfType<UICamera>())
            if ((uiCamera.cachedCamera.cullingMask & (1 << layer)) != 0)
                return uiCamera;
        return null;
    }
}
