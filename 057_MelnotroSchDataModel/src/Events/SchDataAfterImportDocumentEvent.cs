/*
 * Holds the outcome of a document import: the document and two object lists, one named base and
 * one additional. All three references are stored exactly as passed, without null checks. They are
 * exposed only through getters, so none can be replaced after construction.
 */
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Events;
public class SchDataAfterImportDocumentEvent : SchDataEvent, ISchDataAfterImportDocumentEvent
{
    public SchDataAfterImportDocumentEvent(
        ISchDataDocument document,
        ISchDataObjectList baseDataObjectList,
        ISchDataObjectList additionalDataObjectList)
    {
        this.document = document;
        this.baseDataObjectList = baseDataObjectList;
        this.additionalDataObjectList = additionalDataObjectList;
    }

    public ISchDataObjectList GetAdditionalDataObjectList()
    {
        return additionalDataObjectList;
    }

    public ISchDataObjectList GetBaseDataObjectList()
    {
        return baseDataObjectList;
    }

    public ISchDataDocument GetDocument()
    {
        return document;
    }

    private ISchDataObjectList additionalDataObjectList;
    private ISchDataObjectList baseDataObjectList;
    private ISchDataDocument document;
}
