using UnityEngine;

public static class MyTools
{
    public static void BindChild(Transform parent, GameObject go)
    {
        BindChild(parent, go, new int[3], false);
    }

    /// <summary>
    /// Puts go under parent; unless _worldStays, it is placed at the local position ts with scale one.
    /// A null go is passed over.
    /// </summary>
    public static void BindChild(Transform parent, GameObject go, int[] ts, bool _worldStays)
    {
        if (go == null)
        {
            return;
        }
        go.transform.SetParent(parent, _worldStays);
        if (_worldStays)
        {
            return;
        }
        go.transform.localPosition = new Vector3(ts[0], ts[1], ts[2]);
        go.transform.localScale = Vector3.one;
    }
}
