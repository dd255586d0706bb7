using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
public class TableData : MonoBehaviour {
    public bool IsCreateBallTable = true;
    public bool IsItemFilterHidden = true;
    public bool IsCreateItemTable;
    public bool IsRareFilterHidden;
    public bool IsShowToppaIcon;
    public bool IsShowIconUse = true;
    public bool IsTouchIconUse = true;
    public bool IsChunkItem = true;
}
