// Stand-in for the host's interop interface RT_Outputs.IPrintSettings.
namespace RT_Outputs
{
    public interface IPrintSettings
    {
    }
}
