/*
 * Returns the event-prepare entries that are flagged Active and whose start–end term contains the
 * current time, in master list order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EventPrepareService : SingletonMonoBehaviour<EventPrepareService>
{
    public List<EventPrepareEntity> GetPrepareEventList()
    {
        var list =
            GD.M.EventPrepareList
                .Where(entity => 
                    GRTimeUtil.IsDurgingTerm(entity.StartDate, entity.EndDate) &&
                    entity.Active)
                .ToList();

        return list;
    }
}
