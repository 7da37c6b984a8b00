/*
 * Reports one LicenseFeatureState, for the share-to-organization feature.
 */
using Melnotro.Sdk.DxpAppServer;

namespace Melnotro.ProjectDialogs.Interfaces
{
    public interface ILicenseFeatureStateProvider
    {
        LicenseFeatureState GetShareToOrganizationFeatureState();
    }
}
