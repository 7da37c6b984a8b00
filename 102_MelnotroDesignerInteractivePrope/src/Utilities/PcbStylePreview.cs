using System.Windows.Controls;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.Utilities
{
    /// <summary>
    /// Base of the style previews of PCB objects: each names the setting that shows its preview and the kind of
    /// object it draws.
    /// </summary>
    public abstract class PcbStylePreview : Control
    {
        protected abstract string ShowPreviewKey { get; }

        protected abstract string SourcePrimitiveKey { get; }
    }
}
