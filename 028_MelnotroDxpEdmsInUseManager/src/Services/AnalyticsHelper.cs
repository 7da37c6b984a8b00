namespace Melnotro.Dxp.Edms.InUseManager.Services
{
    /// <summary>
    /// Counts an in-use feature with the host's analytics monitor.
    /// </summary>
    public static class AnalyticsHelper
    {
        private const string Scope = "InUseManager";

        public static void Track(string feature)
        {
            Melnotro.Dxp.Classes.Analytics.TrackServerScopeFeature(Scope, feature);
        }
    }
}
