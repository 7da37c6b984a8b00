/*
 * Design vault list kept in preferences: vaults are read by index below DesignVaultCount or by
 * address, optionally narrowed by a filter, and LoadFromIni and SaveToIni load and store the list.
 */
using System;
using DXP;

namespace Melnotro.Vcs.Git.Contracts.Interfaces
{
    public interface IGitPreferences
    {
        IVcsDesignVault AddDesignVault();

        IVcsDesignVault GetDesignVault(int index);

        int DesignVaultCount();

        void ClearDesignVaults();

        IVcsDesignVault GetDesignVaultByAddress(string address);

        IVcsDesignVault GetDesignVaultByAddress(string address, Func<IVcsDesignVault, bool> filter);

        void LoadFromIni();

        void SaveToIni();
    }
}
