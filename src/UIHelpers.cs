/*
 * Hierarchy helpers: one finds the nearest ancestor that has a given component, the other
 * reparents an object and resets its local transform.
 */
using UnityEngine;

public static class UIHelpers {
    public static T  FindInParents<T>(GameObject go) where T : Component {
        if (go == null) {
            return null;
        }
        // The search starts at the parent, so a component on go itself is never returned. The
        // result is null when no ancestor has one.
        var t = go.transform.parent;
        T comp = null;
        while (t!=null && comp==null) {
            comp = (T) t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }

    public static void SetParent(GameObject obj, Transform parent) {
        obj.transform.parent = parent;
        // With local position, rotation and scale reset, the object sits on the parent's origin at
        // the parent's scale.
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        // If this transform is part of a UITable, the sorting may need updating
        foreach(RelativeSortingOrder rso in obj.GetComponentsInChildren<RelativeSortingOrder>(true)) {
            rso.UpdateSortingOrder();
        }
    }
}
