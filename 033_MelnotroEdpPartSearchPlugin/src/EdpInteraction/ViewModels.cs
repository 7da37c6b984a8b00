/*
 * Holds a component resolved for placement and assigns a native owner to WPF windows.
 */
using System.Windows;
using Melnotro.Edp.PartSearch.Engine.Interfaces.EdpInteraction;

namespace Melnotro.Edp.PartSearch.Plugin.EdpInteraction
{
    /// <summary>
    /// Filled by VaultComponentPlacer.GetComponentWithModelsAsync; any model may be null when the
    /// details list lacks it.
    /// </summary>
    public class ComponentWithModels
    {
        public string VaultGuid { get; set; }
        public string ItemRevisionGuid { get; set; }
        public string ItemGuid { get; set; }
        public string ItemHrid { get; set; }

        public Melnotro.Edp.Interfaces.ComponentService.Data.PreviewModel Symbol { get; set; }
        public Melnotro.Edp.Interfaces.ComponentService.Data.PreviewModel Footprint { get; set; }
        public Melnotro.Edp.Interfaces.ComponentService.Data.PreviewModel Simulation { get; set; }
    }

    public class WindowOwner : IWindowOwner
    {
        public void SetOwner(Window window)
        {
            var helper = new System.Windows.Interop.WindowInteropHelper(window);
            // The window is made owned by whatever native window is active when this runs.
            helper.Owner = DevExpress.Xpf.Core.NativeMethods.GetActiveWindow();
        }
    }
}
