/*
 * A contract that supplies compilation settings: the multi-part naming, the device sheet folders,
 * and the grids for a given unit system.
 */
using Melnotro.Sch.Base.Settings;
using Rt_Schematic;
using System.Collections.Generic;

namespace Melnotro.Sch.Compilation.Compiler.Settings
{
    public interface ICompilationSettings
    {
        MultiPartNaming GetMultiPartNaming();
        IReadOnlyList<SheetFolderInfo> GetDeviceSheetsFolders();
        IReadOnlyList<Grid> GetGrids(TUnitSystem unitSystem);
    }
}
