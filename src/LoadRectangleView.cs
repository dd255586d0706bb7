/*
 * Exposes an OK button for other code to wire up.
 */
using UnityEngine;

public class LoadRectangleView : MonoBehaviour
{
    public CommonButton BtnOk;
}
