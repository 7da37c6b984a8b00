/*
 * Holds one reuse block part's ids and its presence flag, cached from its data object, and writes
 * presence changes back through SetIsPresent.
 */
namespace Melnotro.Sch.Core.Design;

using Melnotro.Sch.Interfaces.Objects;

public class ReuseBlockPartInfo
{
    #region Constructors

    public ReuseBlockPartInfo(ISchDataReuseBlockPartInfo schData)
    {
        SchData = schData;

        IsPresent = schData.IsPresent;
        UniqueId = schData.GetUniqueId() ?? string.Empty;
        UniqueIdInReuseBlock = schData.GetUniqueIdInReuseBlock() ?? string.Empty;
    }

    /// <summary>
    /// The copy shares the source's SchData, so SetIsPresent on either writes the same data object
    /// while each keeps its own cached IsPresent.
    /// </summary>
    public ReuseBlockPartInfo(ReuseBlockPartInfo reuseBlockPartInfo)
    {
        SchData = reuseBlockPartInfo.SchData;

        IsPresent = reuseBlockPartInfo.IsPresent;
        UniqueId = reuseBlockPartInfo.UniqueId;
        UniqueIdInReuseBlock = reuseBlockPartInfo.UniqueIdInReuseBlock;
    }

    #endregion

    #region Properties

    public ISchDataReuseBlockPartInfo SchData { get; }

    public bool IsPresent { get; private set; }

    public string UniqueId { get; }

    public string UniqueIdInReuseBlock { get; }

    #endregion

    #region Methods
    public void SetIsPresent(bool isPresent)
    {
        IsPresent = isPresent;
        // Setting both keeps the cached flag and the data object in step.
        SchData.IsPresent = isPresent;
    }

    #endregion
}
