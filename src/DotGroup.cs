/*
 * Page-indicator dots inside a ScrollRect's content. AddDots must run before SetSelected; it
 * instantiates Count dot prefabs. SetSelected resets every dot to the plain sprite, then gives the
 * dot at Index the selected sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class DotGroup : MonoBehaviour
{

	private ScrollRect ScrollView;
	
	private List<Image> DotList;

	public void AddDots(int Count)
	{
		// Each call starts a new list. Dots from earlier calls stay in the content but are no
		// longer updated.
		DotList = new List<Image>();
		ScrollView = GetComponent<ScrollRect>();
		for (int i = 0; i < Count; i++)
		{
			var obj = Instantiate(GRResourceCommon.LoadPrefab("Prefabs/Scene/UI/10_Home/Object/Dot"), ScrollView.content);
			DotList.Add(obj.GetComponent<Image>());
		}
	}

	public void SetSelected(int Index)
	{
		foreach (var dot in DotList)
		{
			dot.sprite = GRResourceCommon.LoadSprite("Textures/Outgame/Home/dot");
		}
		DotList[Index].sprite = GRResourceCommon.LoadSprite("Textures/Outgame/Home/dot_select");

	}
}
