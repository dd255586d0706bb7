/*
 * Drives the button Animator's Untapped bool from raw mouse-button state and changes to nextScene
 * when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class ShopButtonPresenter : MonoBehaviour
{
	[SerializeField] 
	private Button button;

	[SerializeField]
	private GRSceneManager.MainScene nextScene;

	private void Awake()
	{
		var Animator = button.GetComponent <Animator>();

		// Publish().RefCount() lets the down and up subscriptions share one per-frame update
		// stream.
		var Update = button.UpdateAsObservable()
			.Publish()
			.RefCount();
		
		// マウスダウン時.
		Update
			.Where(_ => Input.GetMouseButtonDown(0))
			.Subscribe(_ =>
			{
				// Input.GetMouseButtonDown is global, so this fires on any left press, even one
				// outside the button.
				Animator.SetBool("Untapped", false);
			})
			.AddTo(this);

		// マウスアップ時.
		Update
			.Where(_ => Input.GetMouseButtonUp(0))
			.Subscribe(_ =>
			{
				Animator.SetBool("Untapped", true);
			})
			.AddTo(this);

		// クリック時.
		button.OnClickAsObservable()
			.Subscribe(_ =>
			{
				EnterShopScene();
			})
			.AddTo(this);

	}
	
	void EnterShopScene()
	{
		SingletonMonoBehaviour<GRSceneManager>.Instance.StartChangeSceneFadeOut (nextScene, 0.5f, true);
	}
}
