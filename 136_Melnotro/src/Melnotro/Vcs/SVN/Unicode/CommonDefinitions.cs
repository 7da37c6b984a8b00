/*
 * Enumerations shared by SVN code: error results, run flags, and a version choice in a WPF UI
 * namespace.
 */
namespace Melnotro.Vcs.SVN.Unicode
{
    /// <summary>
    /// Members take implicit values from zero, so eSVNError_None is 0 and is the default value.
    /// </summary>
    public enum SVNError
    {
        eSVNError_None,
        eSVNError_Unknown,
        eSVNError_AuthenticationFailed,
        eSVNError_RepositoryLocationIncorrect,
        eSVNError_PathDoesNotExist,
        eSVNError_Conflict,
        eSVNError_AlreadyUnderVersionControl,
        eSVNError_OldVersion
    }

    public enum SvnRunFlag
    {
        eSvnRun_ShowDialog,
        eSvnRun_SuppressPasswordPrompt,
        eSvnRun_ClearOldVersionError
    }
}

namespace Melnotro.Vcs.SVN.Unicode.UI.Wpf
{
    public enum SvnVersion
    {
        Version19,
        Version18,
        Version17
    }
}
