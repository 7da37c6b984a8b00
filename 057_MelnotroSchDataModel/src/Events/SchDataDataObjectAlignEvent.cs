/*
 * Pairs a data object being aligned with the object passed as its owner. Both references are
 * stored as given, either may be null without a check, and neither can be changed afterwards.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataDataObjectAlignEvent : SchDataEvent, ISchDataDataObjectAlignEvent
{
    public SchDataDataObjectAlignEvent(ISchDataObject dataObject, ISchDataObject dataObjectOwner)
    {
        this.dataObject = dataObject;
        this.dataObjectOwner = dataObjectOwner;
    }

    public ISchDataObject GetDataObject()
    {
        return dataObject;
    }

    public ISchDataObject GetDataObjectOwner()
    {
        return dataObjectOwner;
    }

    private ISchDataObject dataObject;
    private ISchDataObject dataObjectOwner;
}
