// Stand-in for the host's interop interface RT_AnalyticsSch.IBasicLogger.
namespace RT_AnalyticsSch
{
    public interface IBasicLogger
    {
        bool BeginLog();
        bool EndLog();
        void SendToAnalytics();
        void Reset();
    }
}
