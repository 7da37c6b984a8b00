/*
 * Bundles a data object with the unit system and minor version number that apply to its import or
 * export. Only the data object can be replaced later, through SetDataObject. The unit system and
 * minor version keep their constructor values.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataDataObjectImportExportEvent : SchDataEvent, ISchDataDataObjectImportExportEvent
{
    public SchDataDataObjectImportExportEvent(
        ISchDataObject dataObject,
        TUnitSystem unitSystem,
        int minorVersion)
    {
        this.dataObject = dataObject;
        this.unitSystem = unitSystem;
        this.minorVersion = minorVersion;
    }

    public ISchDataObject GetDataObject()
    {
        return dataObject;
    }

    public TUnitSystem GetUnitSystem()
    {
        return unitSystem;
    }

    public int GetMinorVersion()
    {
        return minorVersion;
    }

    public void SetDataObject(ISchDataObject argValue)
    {
        dataObject = argValue;
    }

    private ISchDataObject dataObject;
    private TUnitSystem unitSystem;
    private int minorVersion;
}
