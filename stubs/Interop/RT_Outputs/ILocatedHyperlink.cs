// Stand-in for the host's interop interface RT_Outputs.ILocatedHyperlink: a link and the region of the page it covers.

namespace RT_Outputs
{
    public interface ILocatedHyperlink
    {
        IHyperlink GetHyperlink();
        RT_CommonInterfaces.IRectangleD GetRegion();
    }
}
