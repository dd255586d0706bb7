/*
 * References a help description's size object and accordion detail object.
 */
using UnityEngine;

public class CellHelpDetailDescription : MonoBehaviour
{
	public GameObject CellHelpDetailDescriptionSize;
	public GameObject CellAccordionDetail;
}
