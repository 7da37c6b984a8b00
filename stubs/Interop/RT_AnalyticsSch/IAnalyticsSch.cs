// Stand-in for the host's interop interface RT_AnalyticsSch.IAnalyticsSch.
namespace RT_AnalyticsSch
{
    public interface IAnalyticsSch
    {
        ISelectionTracker SelectionTracker();
        ISchematicUserActivitiesTracker SchematicUserActivitiesTracker();
        IFeatureTracker FeatureTracker();
        IDocumentTracker DocumentTracker();
        IBasicLogger CreateBaseLogger(string argName);
        IBulkOperationTracker OpenDocumentTracker();
        IBulkOperationTracker CloseDocumentTracker();
        IScrapTracker ScrapTracker();
    }
}
