// Stand-in for the host's interop constants RT_SchDataModel.TSchDataNotificationSource: the codes of the data model's notifications, passed to IDataModelEventHandler.HandleEvent as int.
namespace RT_SchDataModel
{
    public static class TSchDataNotificationSource
    {
        public const int eSchDataNotificationSource_AfterImport = 5;
    }
}
