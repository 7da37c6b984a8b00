// Stand-in for the host SDK's Melnotro.Dxp.Classes.ClientUtils: the host's special folders, laid out under the folder the stand-in host runs from.
using System.IO;

namespace Melnotro.Dxp.Classes
{
    public class ClientUtils
    {
        public static ClientUtils Instance { get; } = new ClientUtils();

        public string SpecialFolder_MelnotroSystem() => EDP.Utils.MelnotroSystemPath;

        public string SpecialFolder_MelnotroSystemTemplates() => Path.Combine(EDP.Utils.MelnotroSystemPath, "Templates");

        public string SpecialFolder_DesignTemplates() => Path.Combine(EDP.Utils.MelnotroSystemPath, "DesignTemplates");
    }
}
