/*
 * Fills a TextMeshPro popup with a title and description and resizes its wrapper so the frame
 * follows the height of the description text. The title overload sets the title only when a Title
 * reference is wired, then hands off to the description overload. That overload measures the
 * wrapper's fixed part before swapping in the new text, then sets the wrapper height from the
 * text's preferred height. InheritComponent copies the serialized references from the
 * PopupCommonTMPro that GetComponent finds on this object and then destroys that component.
 */
using UnityEngine;

public class PopupCommonTMPro : BasePopupTMPro
{
    [SerializeField]
    private GameObject Wrapper;

    public void Init(string Title, string Description, bool HasNoButton = true)
    {
        if (this.Title != null)
            this.Title.text = Title;
        Init(Description, HasNoButton);
    }

    public void Init(string Description, bool HasNoButton = true)
    {
        // Passing false hides the No button; passing true leaves it in whatever state it already
        // has.
        if (!HasNoButton)
            HideNoButton();

        // BaseSizeY is the wrapper height minus the description box, that is, the space around the
        // text, and it must be read before the text changes.
        float BaseSizeY;
        {
            RectTransform rect = Wrapper.GetComponent<RectTransform>();
            Vector2      size  = rect.sizeDelta;
            BaseSizeY = size.y - this.Description.transform.GetComponent<RectTransform>().sizeDelta.y;
        }
        this.Description.text = Description;
        {
            RectTransform rect      = Wrapper.GetComponent<RectTransform>();
            Vector2       size      = rect.sizeDelta;
            Vector2       size_temp = size;
            // Example: wrapper 400 and description box 100 give a base of 300; a preferred height
            // of 150 then sets the wrapper to 300 + 150 + 16 = 466.
            size_temp.y = BaseSizeY + this.Description.preferredHeight + 16;
            rect.sizeDelta = size_temp;
        }
    }

    /// <summary>
    /// Copies every popup reference, including Wrapper, from the found component, so Init works on
    /// this component afterwards.
    /// </summary>
    protected void InheritComponent()
    {
        PopupCommonTMPro Window = GetComponent<PopupCommonTMPro>();

        Title        = Window.Title;
        Description  = Window.Description;
        OkButton     = Window.OkButton;
        NoButton     = Window.NoButton;
        ThirdButton  = Window.ThirdButton;
        OkText       = Window.OkText;
        NoText       = Window.NoText;
        ThirdText    = Window.ThirdText;
        Wrapper      = Window.Wrapper;

        Destroy(Window);
    }
}
