// Stand-in for the host's interop interface DXP.IVcsDesignVault.
namespace DXP
{
    /// <summary>A configured repository location of a version control provider.</summary>
    public interface IVcsDesignVault
    {
        string GetName();
        void SetName(string value);
        string GetRepositoryAddress();
        void SetRepositoryAddress(string value);
        bool GetActivated();
        void SetActivated(bool value);
        TRepositoryType GetRepositoryType();
        void SetRepositoryType(TRepositoryType value);
        int Internal_GetRepositoryType();
        TCreateKind GetCreateKindKind();
        void SetCreateKindKind(TCreateKind value);
        TVCSProviderType Internal_GetProviderType();
        string Status();
    }
}
