// Stand-in for the host's interop interface RT_AnalyticsSch.ISchematicUserActivitiesTracker.
namespace RT_AnalyticsSch
{
    public interface ISchematicUserActivitiesTracker
    {
        bool PlaceModifyStart(int objectId);
        void PlaceModifyEnd();
    }
}
