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
            // Every open item is closed before the toggle, so at most one stays open.
            DataSource.Where(x => IsOpen(x)).ForEach(x => Close(x));
        }

        base.ToggleItem(item);
    }
}
