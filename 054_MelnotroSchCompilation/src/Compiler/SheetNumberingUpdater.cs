using System.Collections.Generic;
using System.Globalization;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Compilation.Compiler
{
    /// <summary>Writes automatic sheet numbers into the SheetNumber and SheetTotal parameters of the project's sheets.</summary>
    public static class SheetNumberingUpdater
    {
        /// <summary>Gives true when any sheet changed; <paramref name="updatedSchematicsIds"/> lists them.</summary>
        public static bool UpdateSheetNumbers(ISheetNumberingResolver resolver, ProjectData project, out List<Layer2Id> updatedSchematicsIds)
        {
            updatedSchematicsIds = new List<Layer2Id>();
            var sheetTotal = resolver.GetTotalSheetsNumber().ToString(CultureInfo.InvariantCulture);
            foreach (var sheetNumber in resolver.GetSheetNumbering())
            {
                if (project.UpdateSheetNumbering(sheetNumber.Key, sheetNumber.Value.ToString(CultureInfo.InvariantCulture), sheetTotal))
                {
                    updatedSchematicsIds.Add(sheetNumber.Key);
                }
            }

            return updatedSchematicsIds.Count != 0;
        }
    }
}
