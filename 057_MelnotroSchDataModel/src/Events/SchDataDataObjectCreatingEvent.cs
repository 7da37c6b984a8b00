/*
 * Describes an object about to be created, identified by its binary code and unit system. The
 * optional data object stays null unless it is passed in or set later through SetDataObject.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataDataObjectCreatingEvent : SchDataEvent, ISchDataDataObjectCreatingEvent
{
    public SchDataDataObjectCreatingEvent(
        int binCode,
        TUnitSystem unitSystem,
        ISchDataObject dataObject = null)
    {
        this.binCode = binCode;
        this.unitSystem = unitSystem;
        this.dataObject = dataObject;
    }

    public int GetBinCode()
    {
        return binCode;
    }

    public ISchDataObject GetDataObject()
    {
        return dataObject;
    }

    public TUnitSystem GetUnitSystem()
    {
        return unitSystem;
    }

    public void SetDataObject(ISchDataObject argValue)
    {
        dataObject = argValue;
    }

    /// <summary>
    /// Overwrites all three fields so one instance can describe another creation. Leaving out
    /// dataObject resets it to null; the previous object is not kept.
    /// </summary>
    public void Update(
        int binCode,
        TUnitSystem unitSystem,
        ISchDataObject dataObject = null)
    {
        this.binCode = binCode;
        this.unitSystem = unitSystem;
        this.dataObject = dataObject;
    }

    private int binCode;
    private ISchDataObject dataObject;
    private TUnitSystem unitSystem;
}
