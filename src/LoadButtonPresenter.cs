/*
 * Adds a pointer-click trigger in Awake and routes each click to ClickEvent, whose body is empty.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class LoadButtonPresenter : MonoBehaviour
{
	private void Awake()
	{
		var trigger = gameObject.AddComponent<ObservableEventTrigger>();
		trigger.OnPointerClickAsObservable().Subscribe(_ => {
			ClickEvent();
		}).AddTo(this);
	}

	private void ClickEvent()
	{

	}
}
