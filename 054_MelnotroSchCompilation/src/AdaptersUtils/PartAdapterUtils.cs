/*
 * Counts a part's pins from its schematic data, falling back to the number of supplied pin
 * adapters when that count is zero or negative.
 */
using System.Collections.Generic;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.SignalCreator.ProjectUtils;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public static class PartAdapterUtils
    {
        public static int GetAllPinCount(PartAdapter part, IReadOnlyList<NetItemPinAdapter> pins)
        {
            int allPinCount = part.PartInfo.Part.SchData.GetAllPinCount();
            return allPinCount > 0 ? allPinCount : pins.Count;
        }
    }
}
