/*
 * Reads help entries from the loaded help list and narrows them in three levels: top category,
 * then sub category, then detail rows and texts.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public class HelpService
{
    public HelpService()
    {
    }
    
    public int SelectedHelpTopIndex { get; set; }

    public List<string> GetHelpTopInfoList()
    {
        // GroupBy keeps groups in first-appearance order, so each CategoryTop is listed once, in
        // list order.
        List<string> groupCategoryTopList =
            GD.M.HelpList.GroupBy(x => x.CategoryTop)
            .Select(group => group.Key).ToList();
        return groupCategoryTopList;
    }

    public string GetHelpTopImageFileName(string categoryTop)
    {
        // Unlike the other lookups, this match ignores case; the first matching entry supplies the
        // image. With no match Find returns null, and reading CategoryTopImage then throws.
        HelpEntity targetHelpEntity = GD.M.HelpList.Find(k => k.CategoryTop.Equals(categoryTop, StringComparison.OrdinalIgnoreCase));
        return targetHelpEntity.CategoryTopImage;
    }
    
    public List<string> GetHelpSubInfoList(string categoryTop)
    {
        List<string> groupCategorySubList =
            GD.M.HelpList
                .Where(x => x.CategoryTop == categoryTop)
                .GroupBy(x => x.CategorySub)
                .Select(group => group.Key).ToList();
        return groupCategorySubList;
    }

    public List<HelpEntity> GetHelpDetailInfoList(string categoryTop, string categorySub)
    {
        List<HelpEntity> tmpList =
            GD.M.HelpList.Where(x => (x.CategoryTop == categoryTop) && (x.CategorySub == categorySub))
                .Select(entity => entity).ToList();
        return tmpList;
    }

    public List<string> GetHelpdetailTextInfo(string detail)
    {
        List<string> tmpList =
            GD.M.HelpList.Where(x => x.CategoryDetail == detail).Select(x => x.Detail)
                .ToList();
        return tmpList;
    }

}
