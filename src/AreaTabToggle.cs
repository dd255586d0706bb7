/*
 * Tab switcher for area selection with three tab types, publishing the selected tab through the
 * reactive Status property. Awake only gathers the child toggles; it does not sync the
 * backgrounds. SetTab turns on the one toggle that matches a stage type. OnStory and OnQuest set
 * Status, refresh the "Background" images and resize the two underlines. OnEvent sets Status and
 * refreshes the images but leaves the underlines unchanged.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

[RequireComponent(typeof(ToggleGroup))]
public class AreaTabToggle : MonoBehaviour
{
     /// <summary>
     /// Values start at 1 so that (int)type - 1 indexes Toggles: Story is 0, Quest 1, Event 2. A
     /// fresh Status holds 0, which matches no tab, so the first handler call always proceeds.
     /// </summary>
     public enum TabType{
          Story = 1,
          Quest,
          Event,
     }

     #region SerializeField

     [SerializeField]
     private RectTransform UnderLineL;

     [SerializeField]
     private RectTransform UnderLineR;

     #endregion

    #region variables and properties.
    [SerializeField]
    private List<Toggle> Toggles = new List<Toggle>();
    private readonly Vector2 LongLine = new Vector2(325, 4);
    private readonly Vector2 ShortLine = new Vector2(15, 4);
    public bool IsPlaySeWithChangeTab { get; set; }
    #endregion

    public ReactiveProperty<AreaTabToggle.TabType> Status { get; private set; }

    private void Awake()
    {
        IsPlaySeWithChangeTab = false;
        Status = new ReactiveProperty<AreaTabToggle.TabType>();
        // Backgrounds are not synced here, so they first update when an On handler changes Status.
        Toggles = GetComponentsInChildren<Toggle>().ToList();
    }

    private void SyncViewAndToggle()
    {
        foreach (Toggle t in Toggles)
        {
            Image backImage = t.GetComponentsInChildren<Image>().Where(image => image.name == "Background").FirstOrDefault();
            if (backImage == null)
            {
                continue;
            }
            backImage.enabled = !t.isOn;
        }
    }

    public void SetTab(StageType Type)
    {
        // An Event stage maps to the Quest tab (index 1), and every other stage type maps to Story
        // (index 0). SetTab never selects the Event tab.
        AreaTabToggle.TabType type = Type == StageType.Event ? AreaTabToggle.TabType.Quest : AreaTabToggle.TabType.Story;
        // Every toggle is cleared first so that only the chosen one ends up on.
        Toggles.ForEach(toggle =>
        {
            toggle.isOn = false;
        });
        Toggles[(int)type - 1].isOn = true;
    }


    #region Methods for UI Components
    public void OnStory()
    {
        if (Status.Value == AreaTabToggle.TabType.Story)
        {
            return;
        }
        Status.Value = AreaTabToggle.TabType.Story;
        SyncViewAndToggle();
        UnderLineL.sizeDelta = ShortLine;
        UnderLineR.sizeDelta = LongLine;
    }

    public void OnQuest()
    {
        if (Status.Value == AreaTabToggle.TabType.Quest)
        {
            return;
        }
        Status.Value = AreaTabToggle.TabType.Quest;
        SyncViewAndToggle();
        UnderLineL.sizeDelta = LongLine;
        UnderLineR.sizeDelta = ShortLine;
    }

    public void OnEvent()
    {
        if (Status.Value == AreaTabToggle.TabType.Event)
        {
            return;
        }
        Status.Value = AreaTabToggle.TabType.Event;
        SyncViewAndToggle();
    }
    #endregion
}
