/*
 * Remembers which story to play and where to go afterwards, and drives the scene changes into and
 * out of the story scene; HasInitializedStory gates both the getter and the return.
 */
using UnityEngine;

public class StoryService
{
	/// <summary> もともと実行されていたシーンの情報 </summary>
	private InvokeInfo Info;
	struct InvokeInfo
	{
		public string FileName;
		public GRSceneManager.MainScene NextScene;
	}

	private bool HasInitializedStory;

	public StoryService()
    {
    }

	/// <summary> ストーリーシーンへの遷移処理 </summary>
	public void StartStory(string Key, GRSceneManager.MainScene NextScene = GRSceneManager.MainScene.None)
    {
		Info.FileName = Key;
		Info.NextScene = NextScene;

		HasInitializedStory = true;
		GRSceneManager.Instance.ChangeScene(GRSceneManager.MainScene.Story);
	}

	/// <summary> ストーリー情報のゲッター </summary>
	public string GetStoryFile()
	{
		if (!HasInitializedStory)
		{
			return string.Empty;
		}

		return Info.FileName;
	}

	/// <summary> ストーリーにいた人の遷移先指定があればそっちのパターンを使う </summary>
	public void BackToPrevScene()
	{
		// The flag is cleared at the end, so a second call does nothing.
		if (!HasInitializedStory)
		{
			return;
		}

		SVC.Tutorial.ProceedTutorial();
		if(Info.NextScene == GRSceneManager.MainScene.None)
		{
			// With no target scene given, the previous scene is reloaded instead.
			GRSceneManager.Instance.LoadOldScene(false);
		}
		else
		{
			GRSceneManager.Instance.ChangeScene(Info.NextScene);
		}

		HasInitializedStory = false;
	}
}
