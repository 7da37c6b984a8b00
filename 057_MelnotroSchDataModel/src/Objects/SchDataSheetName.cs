/*
 * Attaches a sheet-name text to its sheet symbol, but only while the text has no owner container
 * yet. It looks the symbol up in the given list and destroys the handle of the previous sheet-name
 * object. It then takes that object's place and has the symbol relink the owner container of its
 * field objects.
 */
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataSheetName : SchDataComplexText, ISchDataSheetName
    {
        public SchDataSheetName(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
        }

        public override void UpdateOwner(ISchDataObjectList argList)
        {
            if (this.GetOwnerContainer() == null && this.GetOwnerFromList(argList) is ISchDataSheetSymbol schDataSheetSymbol)
            {
                schDataSheetSymbol.GetSheetName()?.DestroyHandle();
                schDataSheetSymbol.SetSheetName(this);
                schDataSheetSymbol.SetOwnerContainerForFieldObjects();
            }
        }
    }
}
