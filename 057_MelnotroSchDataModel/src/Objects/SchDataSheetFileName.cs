/*
 * Attaches a file-name text to its sheet symbol, but only while the text has no owner container
 * yet. It looks the symbol up in the given list and destroys the handle of the symbol's previous
 * file-name object. It then stores itself in its place and has the symbol relink the owner
 * container of its field objects.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataSheetFileName : SchDataComplexText, ISchDataSheetFileName
    {
        public SchDataSheetFileName(ISch_BasicContainer owner, TObjectId objectId)
            : base(owner, objectId)
        {
        }

        public override void UpdateOwner(ISchDataObjectList argList)
        {
            if (this.GetOwnerContainer() == null && 
                this.GetOwnerFromList(argList) is ISchDataSheetSymbol sheetSymbol)
            {
                sheetSymbol.GetSheetFileName()?.DestroyHandle();
                sheetSymbol.SetSheetFileName(this);
                sheetSymbol.SetOwnerContainerForFieldObjects();
            }
        }
    }
}
