using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace UIWidgets
{
	/// <summary>
	/// Select Event.
	/// </summary>
	[System.Serializable]
	public class SelectEvent : UnityEvent<BaseEventData>
	{
	}

	/// <summary>
	/// Select listenr class.
	/// </summary>
	public class SelectListener : MonoBehaviour, ISelectHandler, IDeselectHandler
	{
		/// <summary>
		/// Called when element selected.
		/// </summary>
		public SelectEvent onSelect = new SelectEvent();

		/// <summary>
		/// Called when element deselected.
		/// </summary>
		public SelectEvent onDeselect = new SelectEvent();

		/// <summary>
		/// Raises the select event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnSelect(BaseEventData eventData)
		{
			// The EventSystem calls this when the object gains selection; listeners get the same
			// event data.
			onSelect.Invoke(eventData);
		}

		/// <summary>
		/// Raises the deselect event.
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnDeselect(BaseEventData eventData)
		{
			onDeselect.Invoke(eventData);
		}
	}

	/// <summary>
	/// Slide up.
	/// </summary>
	[RequireComponent(typeof(RectTransform))]
	public class SlideUp : MonoBehaviour {
		/// <summary>
		/// Use scaled or unscaled time.
		/// </summary>
		public bool UnscaledTime;

		private RectTransform rect;

		/// <summary>
		/// Caching.
		/// </summary>
		protected virtual void Awake() {
			// RequireComponent guarantees a RectTransform, so this cast does not give null.
			rect = transform as RectTransform;
		}

		/// <summary>
		/// Run this instance.
		/// </summary>
		public void Run() {
			// Unity starts coroutines only on active objects, so call this while active.
			StartCoroutine(StartAnimation());
		}

		/// <summary>
		/// Coroutine.
		/// </summary>
		/// <returns>The animation.</returns>
		protected virtual IEnumerator StartAnimation() {

			yield return StartCoroutine(AnimationCollapse());

			// Deactivating here raises OnDisable, which calls Notify.FreeSlide.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Raises the disable event.
		/// </summary>
		protected virtual void OnDisable() {
			Notify.FreeSlide(rect);
		}

		/// <summary>
		/// Collapse animation.
		/// </summary>
		/// <returns>The collapse.</returns>
		protected virtual IEnumerator AnimationCollapse()
		{
			// The collapse lasts height / 200 seconds, so a 300-unit panel takes 1.5 s.
			float max_height = rect.rect.height;
			float speed = 200f;
			float time = max_height / speed;
			float end_time = GetTime() + time;
			while (GetTime() <= end_time)
			{
				// The fraction runs from 0 to 1, so height falls linearly from max to 0.
				float height = Mathf.Lerp(max_height, 0f , 1f-(end_time-GetTime())/time);
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				yield return null;
			}
			// Full height is restored before hiding, so the panel shows full size when next
			// activated.
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, max_height);
		}

		/// <summary>
		/// Gets the time.
		/// </summary>
		/// <returns>The time.</returns>
		protected virtual float GetTime() {
			// Unscaled time keeps the collapse moving while Time.timeScale is 0.
			return UnscaledTime ? Time.unscaledTime : Time.time;
		}
	}
}
