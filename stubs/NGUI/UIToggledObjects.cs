// Stand-in for NGUI's UIToggledObjects: the objects a toggle turns on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
}
