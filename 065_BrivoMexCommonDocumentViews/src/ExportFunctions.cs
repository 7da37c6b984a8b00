using BrivoMex.Common.DocumentViews.Helpers;
using RT_Workspace;

namespace BrivoMex.Common.DocumentViews
{
    /// <summary>
    /// Static entry points that other plug-ins bind by name (the netlist generator binds
    /// GetSignalFrequency).
    /// </summary>
    public static class ExportFunctions
    {
        public static double GetSignalFrequency(object component)
        {
            return ComponentHelper.GetSignalFrequency(component as IComponent);
        }
    }
}
