// Stand-in for the host's interop interface RT_Outputs.IOutputSettings: an output's settings as a parameter string.

namespace RT_Outputs
{
    public interface IOutputSettings
    {
        string ExportToParameters();
        void ImportFromParameters(string parameters);
        void ResetToDefault();
    }
}
