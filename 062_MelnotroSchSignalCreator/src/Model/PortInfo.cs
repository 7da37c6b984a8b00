namespace Melnotro.Sch.SignalCreator.Model
{
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.SignalCreator.Project;
    using Rt_Schematic;

    /// <summary>
    /// A port out-link, paired with the sheet entry of the parent sheet symbol it meets.
    /// </summary>
    public class PortInfo : OutLinkInfo
    {
        public PortInfo(Layer3Id id, Port port, HierarchyPath hierarchyPath, int? busSignalIndex = null, HarnessEntriesPath harnessEntriesPath = null)
            : base(id, TObjectId.eObjectIdPort, port, hierarchyPath, busSignalIndex, harnessEntriesPath)
        {
        }

        public new Port Value => (Port)base.Value;

        /// <summary>
        /// Gets the sheet entry this port is linked with, or null.
        /// </summary>
        public SheetEntryInfo LinkSheetEntry { get; private set; }

        public void SetLinkSheetEntry(SheetEntryInfo sheetEntryInfo) => this.LinkSheetEntry = sheetEntryInfo;
    }
}
