/*
 * Lists the lifecycle states of a project; eUnknown is 0, so it is the default of an unset value.
 */
namespace Melnotro.Sch.Compilation.Compiler
{
    public enum ProjectState
    {
        eUnknown,
        eOpen,
        eLoading,
        eLoaded,
        eClosed,
    }
}
