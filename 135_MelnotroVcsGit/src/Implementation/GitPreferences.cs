/*
 * Holds the configured design vault list for the Git provider, loaded from and saved to the
 * client's options under the VersionControl section with the Git provider id. Loading runs inside
 * the constructor. Lookup by address walks the list in index order and returns the first matching
 * vault that also passes the caller's filter, or null.
 */
using System;
using Melnotro.Vcs.Common.Classes;
using Melnotro.Vcs.Git.Contracts.Interfaces;
using DXP;

namespace Melnotro.Vcs.Git.Implementation
{
    public class GitPreferences : AbstractVcsPreferences, IGitPreferences
    {
        private const string ProviderTypeId = "Git";
        private const string ServerName = "VersionControl";

        private readonly IGitDesignVaultFactory vaultFactory;

        public GitPreferences(IGitDesignVaultFactory vaultFactory)
        {
            this.vaultFactory = vaultFactory;
            // CreateDesignVault uses vaultFactory, so that field must be assigned before loading
            // runs.
            LoadFromIni();
        }

        public IVcsDesignVault GetDesignVaultByAddress(string address)
        {
            return GetDesignVaultByAddress(address, null);
        }

        public IVcsDesignVault GetDesignVaultByAddress(string address, Func<IVcsDesignVault, bool> filter)
        {
            // A null or empty address returns null without scanning any vault.
            if (!string.IsNullOrEmpty(address))
            {
                var designVaultCount = DesignVaultCount();
                for (var i = 0; i < designVaultCount; i++)
                {
                    var designVault = DesignVault[i];
                    // A vault matches only if it is activated, is a Git provider, and its
                    // repository address is a case-insensitive prefix of the given address; for
                    // example, a stored C:\Repo matches c:\repo\src\a.txt.
                    if (designVault.GetActivated() &&
                        designVault.Internal_GetProviderType() == TVCSProviderType.VCSProviderType_Git &&
                        address.StartsWith(designVault.GetRepositoryAddress(), StringComparison.OrdinalIgnoreCase))
                    {
                        // A matching vault that the filter rejects does not end the search; later
                        // vaults are still checked.
                        if (filter == null || filter(designVault))
                        {
                            return designVault;
                        }
                    }
                }
            }

            return null;
        }

        public override void LoadFromIni()
        {
            // Load and save both go through the global client's options manager, with the same
            // section and provider id, so they read and write the same entries.
            var optionsManager = IClientHelper.GetOptionsManager(GlobalVars.Client);
            var reader = IOptionsManagerHelper.GetOptionsReader(optionsManager, ServerName, string.Empty);
            LoadFromIni(reader, ProviderTypeId);
        }

        public override void SaveToIni()
        {
            var optionsManager = IClientHelper.GetOptionsManager(GlobalVars.Client);
            var writer = IOptionsManagerHelper.GetOptionsWriter(optionsManager, ServerName);
            SaveToIni(writer, ProviderTypeId);
        }

        protected override IVcsDesignVault CreateDesignVault()
        {
            return vaultFactory.Create();
        }

        /// <summary>
        /// These explicit interface members only forward to the base class, so IGitPreferences
        /// callers work on the same vault list.
        /// </summary>
        IVcsDesignVault IGitPreferences.AddDesignVault()
        {
            return AddDesignVault();
        }

        IVcsDesignVault IGitPreferences.GetDesignVault(int index)
        {
            return GetDesignVault(index);
        }

        int IGitPreferences.DesignVaultCount()
        {
            return DesignVaultCount();
        }

        void IGitPreferences.ClearDesignVaults()
        {
            ClearDesignVaults();
        }
    }
}
