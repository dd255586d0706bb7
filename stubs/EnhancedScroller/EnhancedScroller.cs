// Stand-in for the EnhancedScroller plug-in (EnhancedUI.EnhancedScroller; plug-in stand-in, see README): a list whose rows a delegate gives.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        // Cell views of one prefab share an identifier; recycled views are handed out again by it.
        public string cellIdentifier;
        [NonSerialized] public int cellIndex;
        [NonSerialized] public int dataIndex;
        [NonSerialized] public bool active;
    }

    // A vertical list: ReloadData asks the delegate for the number of cells, their sizes and their views,
    // and lays the views out one under another in the ScrollRect's content.
    [RequireComponent(typeof(ScrollRect))]
    public class EnhancedScroller : MonoBehaviour
    {
        protected IEnhancedScrollerDelegate _delegate;
        protected bool _reloadData;
        protected HorizontalOrVerticalLayoutGroup _layoutGroup;
        ScrollRect _scrollRect;
        RectTransform _container;
        Transform _recycledContainer;
        readonly List<EnhancedScrollerCellView> _activeCellViews = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> _recycledCellViews = new List<EnhancedScrollerCellView>();

        // Setting the delegate reloads the data on the next Update.
        public IEnhancedScrollerDelegate Delegate
        {
            get => _delegate;
            set { _delegate = value; _reloadData = true; }
        }

        public ScrollRect ScrollRect => _scrollRect;

        protected void Awake()
        {
            _scrollRect = GetComponent<ScrollRect>();
            _container = _scrollRect.content;
            if (_container == null)
            {
                _container = new GameObject("Container").AddComponent<RectTransform>();
                _container.SetParent(transform, false);
                _scrollRect.content = _container;
            }
            _layoutGroup = _container.GetComponent<HorizontalOrVerticalLayoutGroup>();
            if (_layoutGroup == null) _layoutGroup = _container.gameObject.AddComponent<VerticalLayoutGroup>();
            var recycled = new GameObject("Recycled Cells");
            recycled.transform.SetParent(transform, false);
            recycled.SetActive(false);
            _recycledContainer = recycled.transform;
        }

        protected void Update()
        {
            if (_reloadData) ReloadData();
        }

        public void ReloadData()
        {
            _reloadData = false;
            _RecycleAllCells();
            if (_delegate != null) _Resize(false);
        }

        // A recycled view made from the same prefab, or a new copy of the prefab, under the content.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            var cellView = _recycledCellViews.Find(v => v.GetType() == cellPrefab.GetType() && v.cellIdentifier == cellPrefab.cellIdentifier);
            if (cellView != null)
            {
                _recycledCellViews.Remove(cellView);
            }
            else
            {
                cellView = Instantiate(cellPrefab.gameObject).GetComponent<EnhancedScrollerCellView>();
            }
            cellView.transform.SetParent(_container, false);
            cellView.transform.localScale = Vector3.one;
            return cellView;
        }

        protected void _RecycleAllCells()
        {
            foreach (var cellView in _activeCellViews)
            {
                cellView.transform.SetParent(_recycledContainer, false);
                cellView.active = false;
                _recycledCellViews.Add(cellView);
            }
            _activeCellViews.Clear();
        }

        // Builds a view for every cell the delegate counts; keepPosition leaves the scroll position as it is.
        protected void _Resize(bool keepPosition)
        {
            int count = _delegate.GetNumberOfCells(this);
            float offset = 0f;
            for (int dataIndex = 0; dataIndex < count; dataIndex++)
            {
                float size = _delegate.GetCellViewSize(this, dataIndex);
                var cellView = _delegate.GetCellView(this, dataIndex, dataIndex);
                if (cellView == null) continue;
                cellView.transform.SetParent(_container, false);
                cellView.name = "Cell " + dataIndex;
                cellView.dataIndex = dataIndex;
                cellView.cellIndex = dataIndex;
                cellView.active = true;
                var rect = cellView.transform as RectTransform;
                if (rect != null)
                {
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x, size);
                    rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -offset);
                }
                offset += size;
                _activeCellViews.Add(cellView);
            }
            _container.sizeDelta = new Vector2(_container.sizeDelta.x, offset);
            if (!keepPosition) _container.anchoredPosition = new Vector2(_container.anchoredPosition.x, 0f);
        }
    }
}
