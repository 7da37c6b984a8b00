// Stand-in for the host's interop interface RT_Outputs.IHyperlink: a link an output page carries.

namespace RT_Outputs
{
    public interface IHyperlink
    {
        string GetUrl();
    }
}
