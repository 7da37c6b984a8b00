namespace Melnotro.Sch.Core.Design;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Container that contains Reuse Blocks infos and utility properties/methods for ease of access / search.
/// </summary>
public class ReuseBlocksInfosContainer
{
    #region Constructors

    /// <summary>
    /// The map is taken as given; it is expected to be keyed by each part's UniqueId, as
    /// CopyIfRequired builds it.
    /// </summary>
    public ReuseBlocksInfosContainer(IReadOnlyList<ReuseBlockInfo> infos, IReadOnlyDictionary<string, ReuseBlockPartInfo> partsInfosMap)
    {
        Infos = infos;
        PartsInfosMap = partsInfosMap;
    }

    /// <summary>
    /// Creates an empty info container.
    /// </summary>
    private ReuseBlocksInfosContainer()
    {
        Infos = new List<ReuseBlockInfo>();
        PartsInfosMap = new Dictionary<string, ReuseBlockPartInfo>();
        // Only the shared Empty instance has this set, so a container built from empty lists is
        // still copied.
        isEmpty = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// One shared empty instance; its lists must never be changed, since every caller gets the same
    /// object.
    /// </summary>
    public static readonly ReuseBlocksInfosContainer Empty = new();

    public IReadOnlyList<ReuseBlockInfo> Infos { get; }

    public IReadOnlyDictionary<string, ReuseBlockPartInfo> PartsInfosMap { get; }

    #endregion

    #region Methods

    /// <summary>
    /// Does a hard copy of provided <see cref="ReuseBlocksInfosContainer"/>.
    /// </summary>
    /// <param name="reuseBlocksInfosContainer">Source container (won't be changed).</param>
    /// <returns>Copied container.</returns>
    public static ReuseBlocksInfosContainer CopyIfRequired(ReuseBlocksInfosContainer reuseBlocksInfosContainer)
    {
        if (reuseBlocksInfosContainer.isEmpty)
        {
            // Empty has nothing to change, so it is handed back as is and never copied.
            return Empty;
        }

        List<ReuseBlockInfo> infos = new(
            reuseBlocksInfosContainer.Infos.Select(info => new ReuseBlockInfo(info)));
        Dictionary<string, ReuseBlockPartInfo> partsInfosMap = new();
        // The map points to the copied part infos, not the source ones, so setting presence
        // through the map is seen by the copied blocks.
        foreach (var partInfo in infos.SelectMany(info => info.PartsInfos))
        {
            // Two parts that share a UniqueId, including two that both fell back to an empty id,
            // keep the last one in the map, as the builder does.
            partsInfosMap[partInfo.UniqueId] = partInfo;
        }

        return new ReuseBlocksInfosContainer(infos, partsInfosMap);
    }

    #endregion

    #region Fields

    readonly bool isEmpty;

    #endregion
}
