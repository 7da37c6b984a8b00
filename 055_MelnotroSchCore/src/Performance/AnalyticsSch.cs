/*
 * Exposes one shared set of tracker objects through the IAnalyticsSch interface. The static
 * Instance holds trackers created once as fields, and each tracker accessor returns that same
 * field object on every call, so any state a tracker keeps is shared by all callers.
 * CreateBaseLogger is the exception and builds a new logger for each call.
 */
using RT_AnalyticsSch;

namespace Melnotro.Sch.Core.Performance
{
    public class AnalyticsSch : IAnalyticsSch
    {
        public static AnalyticsSch Instance { get; } = new AnalyticsSch();

        #region IAnalyticsSch

        public IFeatureTracker FeatureTracker() => featureTracker;
        public ISelectionTracker SelectionTracker() => selectionTracker;
        public IDocumentTracker DocumentTracker() => documentTracker;
        public IBasicLogger CreateBaseLogger(string argName) => new AbstractLogger(argName);
        public IBulkOperationTracker OpenDocumentTracker() => openDocumentTracker;
        public IBulkOperationTracker CloseDocumentTracker() => closeDocumentTracker;
        public IScrapTracker ScrapTracker() => scrapTracker;
        public ISchematicUserActivitiesTracker SchematicUserActivitiesTracker() => schematicUserActivitiesTracker;
        #endregion

        private readonly FeatureTracker featureTracker = new FeatureTracker();
        private readonly SelectionTracker selectionTracker = new SelectionTracker();
        private readonly DocumentTracker documentTracker = new DocumentTracker();
        /// <summary>
        /// The open and close trackers use the same class and differ only in the context string,
        /// which becomes the prefix of their logger names.
        /// </summary>
        private readonly BulkOperationTracker openDocumentTracker = new BulkOperationTracker("SCH.OpeningDocument");
        private readonly BulkOperationTracker closeDocumentTracker = new BulkOperationTracker("SCH.ClosingDocument");
        private readonly ScrapTracker scrapTracker = new ScrapTracker();
        private readonly SchematicUserActivitiesTracker schematicUserActivitiesTracker = new SchematicUserActivitiesTracker();
    }
}
