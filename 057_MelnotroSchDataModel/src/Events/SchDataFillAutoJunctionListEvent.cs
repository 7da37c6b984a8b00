/*
 * Holds a document plus a vertex list that the constructor creates empty. GetList returns that
 * same instance on every call, so whatever is added through it stays with this event.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataFillAutoJunctionListEvent : SchDataEvent, ISchDataFillAutoJunctionListEvent
{
    public SchDataFillAutoJunctionListEvent(ISchDataDocument documentObject)
    {
        this.documentObject = documentObject;
        this.list = new SchDataVertices();
    }

    public ISchDataVertices GetList()
    {
        return list;
    }

    public ISchDataDocument GetDocumentObject()
    {
        return documentObject;
    }

    private ISchDataDocument documentObject;
    private ISchDataVertices list;
}
