/*
 * Holds the data object being destroyed. SetDataObject and Update both simply replace the stored
 * reference; Update is visible only inside this assembly.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataDataObjectDestroyingEvent : SchDataEvent, ISchDataDataObjectDestroyingEvent
{
    public SchDataDataObjectDestroyingEvent(ISchDataObject dataObject)
    {
        this.dataObject = dataObject;
    }

    public ISchDataObject GetDataObject()
    {
        return dataObject;
    }

    public void SetDataObject(ISchDataObject argValue)
    {
        dataObject = argValue;
    }

    internal void Update(ISchDataObject dataObject)
    {
        this.dataObject = dataObject;
    }

    private ISchDataObject dataObject;
}
