using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UIWidgets;

public class GRAccordion : Accordion
{
    [SerializeField]
    bool GRImprovementAccordion = true;

    public override void ToggleItem(AccordionItem item)
    {
        if (GRImprovementAccordion == true)
        {
            // Every other open item is closed before the toggle, so at most one stays open.
            DataSource.Where(x => x != item && IsOpen(x)).ForEach(x => Close(x));
        }

        base.ToggleItem(item);
    }
}
