// Stand-in for the host SDK's Melnotro.Sdk.DxpAppServer.Common.Constants: names of the projects service's parameters.
namespace Melnotro.Sdk.DxpAppServer.Common
{
    public static class Constants
    {
        public static class ProjectsConstants
        {
            public const string Hrid = "HRID";
            public const string VaultFolderPathParam = "VaultFolderPath";
            public const string RepositoryPath = "RepositoryPath";
            public const string RepositoryGuid = "RepositoryGuid";
        }
    }
}
