/*
 * Nested scroll view that hands a drag to a parent ScrollRect when the drag begins with little
 * vertical movement. Otherwise it scrolls itself and also forwards each drag step to an
 * IContentEditable on the same object. IsScrollingScreen is set when a drag begins and reset when
 * it ends, so OnDrag and OnEndDrag reach the same receiver as OnBeginDrag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Outpost.CommonView.ScrollView
{
	public class ScrollEventBypass : BaseScrollRect
	{
		[SerializeField]
		private ScrollRect ParentScroll;

		private IContentEditable ContentEditable;

		private bool IsScrollingScreen = true;

		private readonly float ScrollThreshold = 20f;
		
		protected override void Start()
		{
			// The component is looked up as EditableContainer. When absent, ContentEditable stays
			// null and drag forwarding is skipped.
			ContentEditable = GetComponent<EditableContainer>();
		}

		public void UpdateParentScrollView(ScrollRect ParentScroll)
		{
			this.ParentScroll = ParentScroll;
		}
		
		public override void OnBeginDrag(PointerEventData eventData)
		{
			// Only the first drag step's vertical delta is tested. For example, delta.y 8 hands
			// the gesture to the parent, while 25 keeps it here.
			if ((Math.Abs(eventData.delta.y) < ScrollThreshold))
			{
				IsScrollingScreen = false;
				this.ParentScroll.OnBeginDrag(eventData);
				return;
			}	
			base.OnBeginDrag(eventData);
		}

		public override void OnDrag(PointerEventData eventData)
		{
			
			if (!IsScrollingScreen)
			{
				IsScrollingScreen = false;
				ParentScroll.OnDrag(eventData);
				return;
			}
			base.OnDrag(eventData);
			if (ContentEditable != null)
			{
				ContentEditable.OnDrag(eventData);
			}
		}

		public override void OnEndDrag(PointerEventData eventData)
		{
			if (!IsScrollingScreen)
			{
				ParentScroll.OnEndDrag(eventData);
				// Resetting here lets the next gesture be judged afresh in OnBeginDrag.
				IsScrollingScreen = true;
				return;
			}
			base.OnEndDrag(eventData);
		}
	}
}
