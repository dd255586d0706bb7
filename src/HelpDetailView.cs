/*
 * Builds a help page as an accordion for the topic selected in SVC.Help. Each sub-category gets a
 * header cell, and each detail entry gets a toggle cell and a panel filled with text and image
 * cells. SetItems creates all cells and sizes each panel from its contents. Start runs it, records
 * the layout's block size and sets the content height. OnToggleItem and AdaptContentSize react to
 * accordion changes, and InitContentSize restores the starting height.
 */
using System.Collections.Generic;
using System.Linq;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class HelpDetailView : MonoBehaviour
{
    [SerializeField]
    private Accordion Accordion;

    [SerializeField]
    private GameObject AccordionObject;

    [SerializeField]
    private Image HelpTitleImage;
    [SerializeField]
    private GameObject Content;

    private Vector2 InitSize;
    private const string KeyText = "Text:";
    private const string KeyImage = "Image:";
    /// <summary>
    /// Extra height added to the layout's block height whenever the content height is reset.
    /// </summary>
    private float MarginSizeY = 120f;
    /// <summary>
    /// Running height of the current panel's cells; SetItems zeroes it after each panel.
    /// </summary>
    private float ContentHight = 0;

    // Start is called before the first frame update
    void Start()
    {
        SetItems();
        // This is read after SetItems so the cells already exist. With a block height of 500, the
        // content becomes 620.
        InitSize = GetComponentInChildren<EasyLayout.EasyLayout>().BlockSize;
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, InitSize.y + MarginSizeY);
        Object.Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.CellPath + "CellBottomBuffer"), Vector3.one, Quaternion.identity, Content.transform);
    }

    /// <summary>
    /// Set Items Data
    /// </summary>
    public void SetItems() {
        var helpTopList = SVC.Help.GetHelpTopInfoList();

        // ElementAt throws if SelectedHelpTopIndex is outside the topic list.
        var selectedTopInfo = helpTopList.ElementAt(SVC.Help.SelectedHelpTopIndex);
        var imagePath = SVC.Help.GetHelpTopImageFileName(selectedTopInfo);

        var subList = SVC.Help.GetHelpSubInfoList(selectedTopInfo);
        var itemList = new List<AccordionItem>();
        HelpTitleImage.sprite = GRResourceCommon.LoadSprite("Textures/" + imagePath);

        foreach (var sub in subList) {
            var category = Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.CellPath + "CellAccordionParts/CellCategory"), Vector3.zero, Quaternion.identity, AccordionObject.transform);
            // With worldPositionStays false, the prefab's local layout values are kept under the
            // accordion parent.
            category.transform.SetParent(AccordionObject.transform, false);
            category.GetComponent<CellHelpDetailCategorySub>().CategorySub.text = sub;

            var detailHelpInfo = SVC.Help.GetHelpDetailInfoList(selectedTopInfo, sub);

            foreach (var help in detailHelpInfo) {
                var item = new AccordionItem();

                // Each detail string is split into entries. An entry prefixed "Image:" names a
                // sprite under Textures; one prefixed "Text:", or with no prefix, is shown as
                // text.
                var descriptionArray = GRUtil.CommaToArrayStr(help.Detail);

                var categoryD = Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.CellPath + "CellAccordionParts/CellAccordionBUttonBace"), Vector3.zero, Quaternion.identity, AccordionObject.transform);
                categoryD.transform.SetParent(AccordionObject.transform, false);
                categoryD.GetComponent<CellHelpDetailCategoryDetail>().CategoryDetail.text = help.CategoryDetail;
                item.ToggleObject = categoryD;

                var detail = Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.CellPath + "CellAccordionParts/CellAccordionPanelField"), Vector3.zero, Quaternion.identity, AccordionObject.transform);
                detail.transform.SetParent(AccordionObject.transform, false);

                var cellAccordionDetail = detail.GetComponent<CellHelpDetailDescription>();
                foreach (var description in descriptionArray) {
                    bool isImage = false;
                    string pureDescription = description;

                    if (description.StartsWith(KeyImage)) {
                        isImage = true;
                        pureDescription = description.Remove(0, KeyImage.Length);
                    }
                    if (description.StartsWith(KeyText))
                    {
                        pureDescription = description.Remove(0, KeyText.Length);
                    }
                    // Entries that are empty once the prefix is removed, such as a bare "Text:",
                    // add no cell and no height.
                    if (string.IsNullOrEmpty(pureDescription)) {
                        continue;
                    }

                    if (isImage) {
                        var cellAccordionImage = Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.CellPath + "CellAccordionParts/CellAccordionImage"), Vector3.zero, Quaternion.identity, cellAccordionDetail.CellAccordionDetail.transform);
                        cellAccordionImage.GetComponent<Image>().sprite = GRResourceCommon.LoadSprite("Textures/" + pureDescription);

                        ContentHight += cellAccordionImage.GetComponent<Image>().preferredHeight;
                        continue;
                    }
                    var cellAccordionText = Instantiate(GRResourceCommon.LoadPrefab(ResourcesData.TextMeshProPath + "TextMeshPro_Text_AccordionDetail"), Vector3.zero, Quaternion.identity, cellAccordionDetail.CellAccordionDetail.transform);
                    var cellAccordionTextMesh = cellAccordionText.GetComponent<TMPro.TextMeshProUGUI>();
                    cellAccordionTextMesh.text = pureDescription;
                    // This makes the bounds match the new text before its height is added.
                    cellAccordionTextMesh.ForceMeshUpdate();
                    ContentHight += cellAccordionTextMesh.bounds.size.y;
                }
                float margin = 80f;
                // Panel height is the sum of the entry heights plus 80. For example, texts of 30
                // and 40 and an image of 200 give 350. The width is kept.
                detail.GetComponent<RectTransform>().sizeDelta = new Vector2(detail.GetComponent<RectTransform>().sizeDelta.x, ContentHight + margin);
                ContentHight = 0f;
                item.ContentObject = detail;
                item.Open = false;
                itemList.Add(item);
            }
        }

        // Items are handed over once every panel exists, each starting closed.
        Accordion.Items = itemList;
    }

    public void OnToggleItem(AccordionItem item) {
        var cellCategoryDetail = item.ToggleObject.GetComponent<CellHelpDetailCategoryDetail>();
        // The On icon shows for an open item and the Off icon for a closed one.
        cellCategoryDetail.OnIcon.SetActive(item.Open);
        cellCategoryDetail.OffIcon.SetActive(!item.Open);
    }

    public void AdaptContentSize(Vector2 contentSize) {
        // This adds to the current height rather than setting it, so repeated calls accumulate
        // until InitContentSize restores the Start value.
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(Content.GetComponent<RectTransform>().sizeDelta.x, Content.GetComponent<RectTransform>().sizeDelta.y + contentSize.y);
    }

    public void InitContentSize() {
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, InitSize.y + MarginSizeY);
    }
}
