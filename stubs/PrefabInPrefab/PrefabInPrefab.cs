// Stand-in for the PrefabInPrefab plug-in (plug-in stand-in, see README): a placeholder object that holds a nested prefab.
using UnityEngine;

// The nested prefab's instance is this object's first child (the prefab table puts it there).
public class PrefabInPrefab : MonoBehaviour
{
    public GameObject Child => transform.childCount > 0 ? transform.GetChild(0).gameObject : null;
}
