using DXP;

namespace Melnotro.Vcs.Git.Contracts.Interfaces
{
    /// <summary>A Git repository location and the sign-in it takes.</summary>
    public interface IGitDesignVault : IVcsDesignVault
    {
        string RepositoryAddress { get; set; }

        AuthSettings Auth { get; set; }
    }

    public interface IGitDesignVaultFactory
    {
        IGitDesignVault Create();
    }
}
