/*
 * Built with only the source object. The destination field stays null until
 * SetDestinationDataObject stores one, so GetDestinationDataObject returns null if nothing has set
 * it. The source cannot be replaced after construction.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataDataObjectCloneForExport : SchDataEvent, ISchDataDataObjectCloneForExportEvent
{
    public SchDataDataObjectCloneForExport(ISchDataObject sourceDataObject)
    {
        this.sourceDataObject = sourceDataObject;
    }

    public ISchDataObject GetDestinationDataObject()
    {
        return destinationDataObject;
    }

    public ISchDataObject GetSourceDataObject()
    {
        return sourceDataObject;
    }

    public void SetDestinationDataObject(ISchDataObject argValue)
    {
        destinationDataObject = argValue;
    }

    private ISchDataObject destinationDataObject;
    private ISchDataObject sourceDataObject;
}
