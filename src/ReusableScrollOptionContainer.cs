/*
 * Serializable bundle of table display options and item counts used by cell views.
 */
using System;

[Serializable]
public class ReusableScrollOptionContainer
{
    public TableData TableData;
    public ItemCountData ItemCountData;
}
