using Melnotro.Sch.DataModel.EngineObjects;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Editor.ExternalDataAccess.HierarchyUtils
{
    /// <summary>
    /// Makes the objects that join a sheet symbol to its child sheet: the symbol itself, an entry
    /// for each port of the child sheet and a port for each entry of the symbol. Entries and
    /// ports carry the same name, IO type and harness type; the reverse flag swaps input and
    /// output. Output entries sit on the right side of the symbol, all others on the left.
    /// </summary>
    public static class HierarchyObjectsCreator
    {
        public static ISchSheetSymbol CreateSheetSymbol(TSheetSymbolType symbolType, string sheetFileName, string entityName,
            string designItemId, string sourceLibraryName, TUnitSystem unitSystem)
        {
            var sheetSymbol = SchSheetSymbol.Create(null);
            sheetSymbol.SetState_Default(unitSystem, true, false);
            sheetSymbol.SetState_SymbolType(symbolType);
            sheetSymbol.GetState_SheetFileName().SetState_Text(sheetFileName);
            sheetSymbol.GetState_SheetName().SetState_Text(entityName);
            sheetSymbol.SetState_DesignItemId(designItemId);
            sheetSymbol.SetState_SourceLibraryName(sourceLibraryName);
            return sheetSymbol;
        }

        /// <summary>
        /// The entry goes one grid step below the last entry on its side. A port without a name
        /// gives no entry.
        /// </summary>
        public static SchSheetEntry CreateSheetEntryForPort(ISchPort port, bool reversePortConnections, int sheetEntryGridSize,
            int portsPositionLeftY, int portsPositionRightY, TUnitSystem unitSystem)
        {
            if (!(port is SchPort schPort) || string.IsNullOrEmpty(schPort.GetState_Name()))
            {
                return null;
            }

            var ioType = reversePortConnections ? Reverse(schPort.GetState_IOType()) : schPort.GetState_IOType();
            var side = ioType == TPortIO.eOutput ? TLeftRightSide.eRight : TLeftRightSide.eLeft;

            var sheetEntry = SchSheetEntry.Create(null);
            sheetEntry.SetState_Default(unitSystem, true, false);
            sheetEntry.SetState_Name(schPort.GetState_Name());
            sheetEntry.SetState_IOType(ioType);
            sheetEntry.SetState_HarnessType(schPort.GetState_HarnessType());
            sheetEntry.SetState_Side(side);
            sheetEntry.SetState_DistanceFromTop(((side == TLeftRightSide.eLeft ? portsPositionLeftY : portsPositionRightY) + 1) * sheetEntryGridSize);
            return sheetEntry;
        }

        /// <summary>
        /// The port goes in the column of the entry's side, one row below the ports already there
        /// (rows go downwards from 0; the caller moves them clear of the sheet's other objects).
        /// An entry without a name gives no port.
        /// </summary>
        public static SchPort CreatePortForSheetEntry(ISchSheetEntry sheetEntry, bool reversePortConnections, int indexLeft, int indexRight,
            out TLeftRightSide portOrientation, TUnitSystem unitSystem)
        {
            portOrientation = TLeftRightSide.eLeft;
            if (!(sheetEntry is SchSheetEntry schSheetEntry) || string.IsNullOrEmpty(schSheetEntry.GetState_Name()))
            {
                return null;
            }

            portOrientation = schSheetEntry.GetState_Side() == TLeftRightSide.eRight ? TLeftRightSide.eRight : TLeftRightSide.eLeft;

            var port = SchPort.Create(null);
            port.SetState_Default(unitSystem, true, false);
            port.SetState_Name(schSheetEntry.GetState_Name());
            port.SetState_IOType(reversePortConnections ? Reverse(schSheetEntry.GetState_IOType()) : schSheetEntry.GetState_IOType());
            port.SetState_HarnessType(schSheetEntry.GetState_HarnessType());

            int rowGap = PortRowGapY[(int)unitSystem];
            port.MoveToXY(portOrientation == TLeftRightSide.eRight ? RightPortsX[(int)unitSystem] : rowGap,
                -(portOrientation == TLeftRightSide.eRight ? indexRight : indexLeft) * rowGap);
            return port;
        }

        private static TPortIO Reverse(TPortIO ioType)
        {
            switch (ioType)
            {
                case TPortIO.eInput:
                    return TPortIO.eOutput;
                case TPortIO.eOutput:
                    return TPortIO.eInput;
                default:
                    return ioType;
            }
        }

        // Indexed by (int)unitSystem: imperial, metric.
        private static readonly int[] PortRowGapY = { 2000000, 1968504 };
        private static readonly int[] RightPortsX = { 20000000, 19685039 };
    }
}
