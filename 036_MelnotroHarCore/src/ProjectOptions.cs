/*
 * Declares a four-value project lifecycle state enum and a ProjectOptions class with no members.
 */
namespace Melnotro.Har.Core
{
    public enum ProjectState
    {
        eUnknown,
        eOpen,
        eLoaded,
        eClosed
    }

    public class ProjectOptions
    {
    }
}
