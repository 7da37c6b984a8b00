namespace Melnotro.Sch.SignalCreator.Model
{
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.SignalCreator.Project;
    using Rt_Schematic;

    /// <summary>
    /// A sheet entry out-link, paired with the port of the child sheet it meets.
    /// </summary>
    public class SheetEntryInfo : OutLinkInfo
    {
        public SheetEntryInfo(Layer3Id id, SheetEntry sheetEntry, HierarchyPath hierarchyPath, int? busSignalIndex = null,
            HarnessEntriesPath harnessEntriesPath = null, int? repeatValue = null)
            : base(id, TObjectId.eObjectIdSheetEntry, sheetEntry, hierarchyPath, busSignalIndex, harnessEntriesPath, repeatValue)
        {
        }

        public new SheetEntry Value => (SheetEntry)base.Value;

        /// <summary>
        /// Gets the port this sheet entry is linked with, or null.
        /// </summary>
        public PortInfo LinkPort { get; private set; }

        public void SetLinkPort(PortInfo portInfo) => this.LinkPort = portInfo;
    }
}
