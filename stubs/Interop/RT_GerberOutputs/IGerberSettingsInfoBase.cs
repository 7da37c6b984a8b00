// Stand-in for the host's interop interface RT_GerberOutputs.IGerberSettingsInfoBase.
namespace RT_GerberOutputs
{
    public interface IGerberSettingsInfoBase
    {
    }
}
