/*
 * A help category button with on and off icons and a label, and its on icon starts hidden.
 */
using UnityEngine;
using TMPro;

public class CellHelpDetailCategoryDetail : CommonButton
{
	public GameObject OnIcon;
	public GameObject OffIcon;

	public TextMeshProUGUI CategoryDetail;

	void Start()
	{
		OnIcon.SetActive(false);
	}
}
