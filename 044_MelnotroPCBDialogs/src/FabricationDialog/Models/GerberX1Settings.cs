/*
 * Gerber settings model for version X1; the base receives the enum member's name.
 */
using RT_GerberOutputs;

namespace Melnotro.PCB.Dialogs.FabricationDialog.Models
{
    public class GerberX1Settings : GerberSettingsBase
    {
        public GerberX1Settings()
            : base(TGerberVersion.gvX1.ToString())
        {
        }
    }
}
