/*
 * A help list button that remembers its topic index. When pressed, it opens the help detail scene
 * and stores that index as the selected topic.
 */
using UnityEngine;
using TMPro;

public class CellHelp : CommonButton
{
	[SerializeField] private TextMeshProUGUI Summary;
	private int index;

	public void Init(int index, string title)
	{
		this.index = index;
		Summary.text = title;
	}

	protected override void OnButtonDown()
	{
		GRSceneManagerExt.ChangeScene(SingletonMonoBehaviour<GRSceneManager>.Instance, GRSceneManager.MainScene.HelpDetail);
		SVC.Help.SelectedHelpTopIndex = index;
	}
}
