// Stand-in for the host's interop interface RT_SchInteractive.IInteractiveProcessHelper.
namespace RT_SchInteractive
{
    public interface IInteractiveProcessHelper
    {
    }
}
