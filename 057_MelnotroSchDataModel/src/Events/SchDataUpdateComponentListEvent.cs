/*
 * Pairs a component object list with a document and stores both references as passed. Only getters
 * are exposed, so neither can be replaced afterwards.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataUpdateComponentListEvent : SchDataEvent, ISchDataUpdateComponentListEvent
{
    public SchDataUpdateComponentListEvent(ISchDataObjectList componentList, ISchDataDocument document)
    {
        this.componentList = componentList;
        this.document = document;
    }

    public ISchDataObjectList GetComponentList()
    {
        return componentList;
    }

    public ISchDataDocument GetDocument()
    {
        return document;
    }

    private ISchDataObjectList componentList;
    private ISchDataDocument document;
}
