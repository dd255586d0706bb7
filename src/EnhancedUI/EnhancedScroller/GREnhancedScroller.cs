/*
 * Extends EnhancedScroller with a cached RectTransform, optional layout-group overrides applied in
 * Awake, a reload that skips recalculating size, and a bottom-of-scroll test.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

namespace EnhancedUI.EnhancedScroller {
	public class GREnhancedScroller : EnhancedScroller {

		RectTransform RectChache;
		public RectTransform Rect {
			get {
				// Looks up the RectTransform on first use and reuses the cached value afterwards.
				return RectChache ?? (RectChache = transform as RectTransform);
			}
		}

		[SerializeField]
		GRScrollSetting Setting;

		void Awake(){
			base.Awake();
			// The overrides apply only when UseSetting is on; otherwise the layout group keeps its
			// own values.
			if( Setting.UseSetting ){
				_layoutGroup.childForceExpandWidth = Setting.ChildForceExpandWidth;
				_layoutGroup.childAlignment = Setting.ChildAlignment;
			}
		}

		public void ReloadDataWithNoResize(){
			// Clears the pending-reload flag and recycles every cell; sizing runs only when a
			// delegate is set.
			_reloadData = false;
			_RecycleAllCells();

			if( _delegate != null ){
				_Resize(true);
			}
		}

		public bool IsBottom(float bottomRange){
			// For example, content 1000 tall in a 600 view can scroll at most 400; anchored y 390
			// with bottomRange 20 gives distance 10, which counts as bottom.
			return IsContentSmallerThanScrollView() || IsContentInBottlmArea(bottomRange);
		}

		bool IsContentSmallerThanScrollView(){
			var scrollRect = Rect.rect;
			return scrollRect.height > ScrollRect.content.rect.height;
		}

		bool IsContentInBottlmArea(float bottomRange){
			var scrollMaxInSmallArea = 0f;
			var contentRect = ScrollRect.content.rect;
			scrollMaxInSmallArea = contentRect.height - Rect.rect.height;
			var dist = Mathf.Abs(ScrollRect.content.anchoredPosition.y - scrollMaxInSmallArea);
			return dist < bottomRange;
		}
	}
}
