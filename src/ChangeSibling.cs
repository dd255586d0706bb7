/*
 * Moves the object to the serialized sibling index in its parent at Start.
 */
using UnityEngine;

public class ChangeSibling : MonoBehaviour
{

	[SerializeField]
	int Index;

	void Start ()
	{
		transform.SetSiblingIndex (Index);
	}
}
