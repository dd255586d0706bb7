/*
 * Returns the transform of the first active toggle in the assigned ToggleGroup, or null when none
 * is on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CommonToggleGroup : MonoBehaviour
{
     [SerializeField]
     private ToggleGroup ToggleGroup;
     
     public Transform GetSelectObject()
     {
          var toggle = ToggleGroup.ActiveToggles().FirstOrDefault();
          return toggle != null ? toggle.transform : null;
     }
}
