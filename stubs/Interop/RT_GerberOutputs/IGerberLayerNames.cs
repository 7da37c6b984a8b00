// Stand-in for the host's interop interface RT_GerberOutputs.IGerberLayerNames: the names shown in one row of the Gerber layers list.
namespace RT_GerberOutputs
{
    public interface IGerberLayerNames
    {
        string GetItem(int index);
    }
}
