// Stand-in for the UIWidgets plug-in's Accordion and AccordionItem (plug-in stand-in, see README).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UIWidgets
{
    [Serializable]
    public class AccordionItem
    {
        // Clicking this object opens or closes the item.
        public GameObject ToggleObject;
        // Shown while the item is open.
        public GameObject ContentObject;
        public bool Open;
    }

    [Serializable]
    public class AccordionEvent : UnityEvent<AccordionItem>
    {
    }

    // Items that open and close their content when their toggle object is clicked.
    public class Accordion : MonoBehaviour
    {
        [SerializeField] List<AccordionItem> items = new List<AccordionItem>();

        // Called after an item was opened or closed.
        public AccordionEvent OnToggleItem = new AccordionEvent();

        public List<AccordionItem> DataSource => items;

        // Setting the items wires their toggle objects and shows the content of the open ones.
        public List<AccordionItem> Items
        {
            get => items;
            set
            {
                items = value ?? new List<AccordionItem>();
                items.ForEach(Attach);
            }
        }

        protected virtual void Start() => items.ForEach(Attach);

        void Attach(AccordionItem item)
        {
            if (item.ToggleObject != null)
            {
                var clicks = item.ToggleObject.GetComponent<AccordionItemComponent>();
                if (clicks == null) clicks = item.ToggleObject.AddComponent<AccordionItemComponent>();
                clicks.OnClick = () => ToggleItem(item);
            }
            if (item.ContentObject != null) item.ContentObject.SetActive(item.Open);
        }

        public virtual void ToggleItem(AccordionItem item)
        {
            if (item.Open) Close(item); else Open(item);
        }

        public bool IsOpen(AccordionItem item) => item.Open;

        public void Open(AccordionItem item)
        {
            if (item.Open) return;
            item.Open = true;
            if (item.ContentObject != null) item.ContentObject.SetActive(true);
            OnToggleItem.Invoke(item);
        }

        public void Close(AccordionItem item)
        {
            if (!item.Open) return;
            item.Open = false;
            if (item.ContentObject != null) item.ContentObject.SetActive(false);
            OnToggleItem.Invoke(item);
        }
    }

    // Put on an item's toggle object by the Accordion: passes a click on to it.
    public class AccordionItemComponent : MonoBehaviour, IPointerClickHandler
    {
        public Action OnClick;

        public void OnPointerClick(PointerEventData eventData) => OnClick?.Invoke();
    }
}
