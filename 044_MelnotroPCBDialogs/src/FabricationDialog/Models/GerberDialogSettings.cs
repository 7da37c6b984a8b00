using System.Collections.Generic;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.PCB.Dialogs.FabricationDialog.Models
{
    /// <summary>
    /// The Gerber setup dialog: one mode for each Gerber version.
    /// </summary>
    public class GerberDialogSettings : IConfigurableSection
    {
        public string Name => nameof(GerberDialogSettings);

        public bool IsAvailable => true;

        public IList<IConfigurableSectionBlock> SettingsBlocks { get; } =
            new List<IConfigurableSectionBlock> { new GerberX1Settings(), new GerberX2Settings() };
    }
}
