// Stand-in for the host's interop interface RT_Outputs.ILocatedHyperlinkList.

namespace RT_Outputs
{
    public interface ILocatedHyperlinkList
    {
        int GetCount();
        ILocatedHyperlink GetLocatedHyperlinkByIndex(int index);
    }
}
