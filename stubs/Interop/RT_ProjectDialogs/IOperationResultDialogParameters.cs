// Stand-in for the host's interop interface RT_ProjectDialogs.IOperationResultDialogParameters.
namespace RT_ProjectDialogs
{
    public interface IOperationResultDialogParameters
    {
        string GetTitle();
        bool GetIsSuccess();
        string GetInfoText();
        string GetOpenLinkCaption();
        string GetOpenLinkDescription();
        string GetOpenLinkUrl();
        string GetHelpCaption();
        string GetHelpServerName();
        string GetHelpName();
        string GetHelpSubName();
        string GetAnalyticsFeatureScope();
    }
}
