/*
 * Holds the TextMeshPro label for a help sub-category row.
 */
using UnityEngine;
using TMPro;

public class CellHelpDetailCategorySub : MonoBehaviour
{
	public TextMeshProUGUI CategorySub;
}
