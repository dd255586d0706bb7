/*
 * Adds a pointer-click trigger in Awake. On each click it asks GRSceneManager to fade out to the
 * serialized nextScene, passing 0.5f and true.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class SceneButtonPresenter : MonoBehaviour
{
	[SerializeField]
	private GRSceneManager.MainScene nextScene;

	private void Awake()
	{
		var trigger = gameObject.AddComponent<ObservableEventTrigger>();
		trigger.OnPointerClickAsObservable().Subscribe(_ => {
			NextScene();
		}).AddTo(this);
	}

	private void NextScene()
	{
		SingletonMonoBehaviour<GRSceneManager>.Instance.StartChangeSceneFadeOut(nextScene, 0.5f, true);
	}
}
