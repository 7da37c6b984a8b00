/*
 * Declares setting a schematic's sheet number and total, with the outcome returned as a bool.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design
{
    public interface IUpdateSchematicData
    {
        bool UpdateSheetNumbering(Layer2Id schematicId, string sheetNumber, string sheetTotal);
    }
}
