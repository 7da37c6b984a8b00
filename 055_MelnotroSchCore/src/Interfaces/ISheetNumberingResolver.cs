/*
 * Declares each schematic's sheet number keyed by id, along with the total sheet count.
 */
using System.Collections.Generic;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Interfaces
{
    public interface ISheetNumberingResolver
    {
        Dictionary<Layer2Id, int> GetSheetNumbering();
        int GetTotalSheetsNumber();
    }
}
