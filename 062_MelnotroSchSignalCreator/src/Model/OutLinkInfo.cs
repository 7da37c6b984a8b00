namespace Melnotro.Sch.SignalCreator.Model
{
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.SignalCreator.Project;
    using Rt_Schematic;

    /// <summary>
    /// An object through which a signal leaves its sheet instance (net label, port, cross-sheet
    /// connector, power object, sheet entry, hidden pin); the global tracing continues from it.
    /// </summary>
    public class OutLinkInfo : ObjectInfo
    {
        public OutLinkInfo(Layer3Id id, TObjectId type, CoreObject value, HierarchyPath hierarchyPath,
            int? busSignalIndex = null, HarnessEntriesPath harnessEntriesPath = null, int? nRepeatSheetEntryIdx = null)
            : base(id, type, value, hierarchyPath, busSignalIndex, harnessEntriesPath, nRepeatSheetEntryIdx)
        {
        }
    }
}
