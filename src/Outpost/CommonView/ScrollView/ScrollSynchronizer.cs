/*
 * Each frame, places FollowTarget at BaseScroll's world position plus Padding so it tracks the
 * scrolling object. OnChangedHeihgt sets both the layout element's minimum height and the content
 * height to the given value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Outpost.CommonView.ScrollView
{
	public class ScrollSynchronizer : MonoBehaviour 
	{
		public Transform FollowTarget;

		public Transform BaseScroll;
		
		[SerializeField]
		private LayoutElement BaseLayoutElement;

		[SerializeField]
		private RectTransform Content;
		
		[SerializeField]
		private Vector3 Padding;
		
		private void Update()
		{
			// Unity's implicit bool check skips the frame when either transform is unassigned or
			// destroyed.
			if (BaseScroll && FollowTarget)
			{
				FollowTarget.transform.position = BaseScroll.transform.position + Padding;
			}
		}

		public void OnChangedHeihgt(float height)
		{
			BaseLayoutElement.minHeight = height;
			var size = Content.sizeDelta;
			Content.sizeDelta = new Vector2(size.x, height);
		}
	}
}
