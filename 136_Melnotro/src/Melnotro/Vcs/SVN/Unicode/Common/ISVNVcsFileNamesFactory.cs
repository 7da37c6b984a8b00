namespace Melnotro.Vcs.SVN.Unicode.Common
{
    /// <summary>Handed to each proxy so that the file lists it returns are the provider's own.</summary>
    public interface ISVNVcsFileNamesFactory
    {
        DXP.IVcsFileNames GetEmptyList();
    }
}
