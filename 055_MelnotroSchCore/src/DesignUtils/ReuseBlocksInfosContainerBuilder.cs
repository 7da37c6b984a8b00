/*
 * Turns a sheet's reuse block records into a ReuseBlocksInfosContainer. Build walks the blocks in
 * list order. For each block, BuildPartsInfos wraps that block's parts and also fills one
 * dictionary that all blocks share, keyed by part unique id. The container then receives both the
 * block list and that dictionary.
 */
using System.Collections.Generic;
using Melnotro.Dxp.Classes;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Objects;

namespace Melnotro.Sch.Core.DesignUtils
{
    public static class ReuseBlocksInfosContainerBuilder
    {
        public static ReuseBlocksInfosContainer Build(ISchDataSheet dataSheet)
        {
            List<ISchDataReuseBlockInfo> dataReuseBlocksInfos = dataSheet.GetReuseBlockInfoList();
            // A sheet with no reuse blocks gets the shared Empty container, not a new container
            // with empty collections.
            if (dataReuseBlocksInfos.Count == 0)
            {
                return ReuseBlocksInfosContainer.Empty;
            }

            List<ReuseBlockInfo> reuseBlocksInfos = new List<ReuseBlockInfo>();
            // One map spans every block on the sheet, so part unique ids are keyed across all
            // blocks, not just within one.
            Dictionary<string, ReuseBlockPartInfo> reuseBlocksPartsInfosMap = new Dictionary<string, ReuseBlockPartInfo>();
            foreach (ISchDataReuseBlockInfo dataReuseBlockInfo in dataReuseBlocksInfos)
            {
                var parts = BuildPartsInfos(dataReuseBlockInfo, reuseBlocksPartsInfosMap);

                var reuseBlockInfo = new ReuseBlockInfo(dataReuseBlockInfo, parts);
                reuseBlocksInfos.Add(reuseBlockInfo);
            }

            return new ReuseBlocksInfosContainer(reuseBlocksInfos, reuseBlocksPartsInfosMap);
        }

        /// <summary>
        /// Returns the parts of one block in their list order. As a side effect, it adds each part
        /// to the shared map that the caller passes in.
        /// </summary>
        private static IReadOnlyList<ReuseBlockPartInfo> BuildPartsInfos(
            ISchDataReuseBlockInfo dataReuseBlockInfo,
            Dictionary<string, ReuseBlockPartInfo> reuseBlocksPartsInfosMap)
        {
            var partsInfos = new List<ReuseBlockPartInfo>();

            // The returned list keeps every part, including one whose unique id was later taken
            // over in the map by another part, so the list and the map can differ.
            foreach (ISchDataReuseBlockPartInfo dataReuseBlockPartInfo in dataReuseBlockInfo.GetPartInfoList())
            {
                var reuseBlockPartInfo = new ReuseBlockPartInfo(dataReuseBlockPartInfo);
                partsInfos.Add(reuseBlockPartInfo);
                // A repeated part unique id, such as two empty ones, keeps the last part in the map.
                reuseBlocksPartsInfosMap[reuseBlockPartInfo.UniqueId] = reuseBlockPartInfo;
            }

            return partsInfos;
        }
    }
}
