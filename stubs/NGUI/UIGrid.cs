// Stand-in for NGUI's UIGrid: lays its active children out in a row or a column, in name
// order, one cell apart (in the grid's local units).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;

    private void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    /// <summary>
    /// Puts the transform under the grid and asks for a layout.
    /// </summary>
    public void AddChild(Transform trans)
    {
        if (trans != null)
        {
            trans.parent = transform;
            repositionNow = true;
        }
    }

    /// <summary>
    /// Lays the active children out now, sorted by name.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; i++)
        {
            Transform child = children[i];
            float z = child.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
            {
                child.localPosition = new Vector3(i * cellWidth, 0f, z);
            }
            else
            {
                child.localPosition = new Vector3(0f, -i * cellHeight, z);
            }
        }
    }
}
