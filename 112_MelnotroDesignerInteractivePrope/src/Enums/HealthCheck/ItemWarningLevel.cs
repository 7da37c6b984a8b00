namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck;

/*
    This is a lower numeric value the lower displayed alert level- this is needed when some item contains multiple issues
    with different warning levels - the less value is displayed here as a warning level of this item.
 */
public enum WarningLevel
{
    /// <summary>
    /// When an item has several issues, the lowest value is shown as its level.
    /// </summary>
    Low = 1,
    Medium = 2,
    High = 3
}

/*
    We need to show Health Check items listed in descending sorted order by WarningLevel 
*/
public enum WarningLevelForSorting
{
    /// <summary>
    /// Sorted in descending order. Disabled is -1 and falls below items with no issues.
    /// </summary>
    Disabled = -1,
    HasNotIssues = 0,
    Low = 1,
    Medium = 2,
    High = 3,

    // The new workflow's names
    Empty = HasNotIssues,
    Info = Low,
    Warning = Medium,
    Error = High
}
