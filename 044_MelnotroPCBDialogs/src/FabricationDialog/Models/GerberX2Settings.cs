/*
 * Gerber settings model for version X2; the base receives the enum member's name.
 */
using RT_GerberOutputs;

namespace Melnotro.PCB.Dialogs.FabricationDialog.Models
{
    public class GerberX2Settings : GerberSettingsBase
    {
        public GerberX2Settings()
            : base(TGerberVersion.gvX2.ToString())
        {
        }
    }
}
