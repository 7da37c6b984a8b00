// Stand-in for the host's interop interface Rt_Portal.IPortal.
namespace Rt_Portal
{
    public interface IPortal
    {
        string GetPRT_GlobalServiceUrl(string argName);
        IOperator CurrentOperator();
        string CombineUrlWithSessionHandle(string argUrl);
        string SessionHandle();
        bool LoggedIn();
            bool IsFeatureAllowed(string featureName);
        string UserName();
            string OperatorGUID();
    }
}
