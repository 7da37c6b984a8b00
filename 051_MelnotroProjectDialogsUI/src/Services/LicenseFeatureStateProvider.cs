using Melnotro.ProjectDialogs.Interfaces;
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.ProjectDialogs.UI.Services
{
    /// <summary>
    /// Tells whether the licence allows sharing a project with the whole organization. The
    /// licence is granted by the host's licence server, which this part does not reach, so the
    /// feature stays unavailable.
    /// </summary>
    public class LicenseFeatureStateProvider : ILicenseFeatureStateProvider
    {
        public LicenseFeatureState GetShareToOrganizationFeatureState()
        {
            return LicenseFeatureState.Unavailable;
        }
    }
}
