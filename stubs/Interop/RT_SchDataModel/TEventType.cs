// Stand-in for the host's interop constants RT_SchDataModel.TEventType: the codes of the data model's events, passed to IDataModelEventHandler.HandleEvent as int.
namespace RT_SchDataModel
{
    public static class TEventType
    {
        public const int eSchDataUpdateDocumentBeforeExportEvent = 9;
    }
}
