// Stand-in for UnityEngine.Transform and RectTransform (not the real Unity engine): positions ignore rotation and scale.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Transform parentT;
    internal List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public Vector3 position
    {
        get => parentT is null ? localPosition : parentT.position + localPosition;
        set => localPosition = parentT is null ? value : value - parentT.position;
    }

    public Transform parent
    {
        get => parentT;
        set => SetParent(value);
    }

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        Vector3 world = position;
        bool was = gameObject.activeInHierarchy;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        // Only position is kept; Unity also keeps world rotation and scale.
        if (worldPositionStays)
            position = world;
        Engine.Changed(gameObject, was);
    }

    // Direct children by name; "a/b" walks down.
    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
            t = t?.children.Find(c => c.name == part);
        return t;
    }

    public void Rotate(float x, float y, float z) => localRotation = Quaternion.Euler(localRotation.eulerAngles + new Vector3(x, y, z));
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    /// <summary>
    /// Centred as if the pivot were (0.5, 0.5); Unity shifts rect by the pivot.
    /// </summary>
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
}
