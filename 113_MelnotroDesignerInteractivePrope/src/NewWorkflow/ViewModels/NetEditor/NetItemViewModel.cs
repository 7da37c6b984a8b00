/*
 * Wraps a PCB net for display in a list and shows its name.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetEditor
{
    internal class NetItemViewModel : NotifyPropertyChangedBase
    {
        public NetItemViewModel(IPCB_Net model)
        {
            Model = model;
        }

        public IPCB_Net Model { get; private set; }
        /// <summary>
        /// Once the model is released or null, the name falls back to the localized no-net text.
        /// </summary>
        public string Name => Model?.GetState_Name() ?? Resources.NoNet;

        public override string ToString()
        {
            return Name;
        }

        public void ReleaseModel()
        {
            Model = null;
        }
    }
}
