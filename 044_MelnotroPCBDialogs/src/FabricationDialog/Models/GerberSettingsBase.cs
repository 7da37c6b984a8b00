using System.Collections.Generic;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure;

namespace Melnotro.PCB.Dialogs.FabricationDialog.Models
{
    /// <summary>
    /// The settings of one Gerber version: a mode of the dialog, named after the version so the
    /// dialog opens on the board's version.
    /// </summary>
    public abstract class GerberSettingsBase : IConfigurableSection, IConfigurableSectionBlock
    {
        protected GerberSettingsBase(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsAvailable => true;

        public IList<IConfigurableSectionBlock> SettingsBlocks { get; } = new List<IConfigurableSectionBlock>();
    }
}
