/*
 * Routes clicks of the Button on the same GameObject to ClickEvent, whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class SaveButtonPresenter : MonoBehaviour
{
	private void Start()
	{
		var button = gameObject.GetComponent<Button>();
		button.OnClickAsObservable().Subscribe(_ =>
		{
			ClickEvent();
		}).AddTo(this);
	}

	private void ClickEvent()
	{

	}
}
