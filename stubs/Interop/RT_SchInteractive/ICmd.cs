// Stand-in for the host's interop interface RT_SchInteractive.ICmd (an interactive command the host runs).
namespace RT_SchInteractive
{
    public interface ICmd
    {
    }
}
