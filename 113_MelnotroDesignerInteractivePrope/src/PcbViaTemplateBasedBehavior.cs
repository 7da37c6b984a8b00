/*
 * Controls a template-based via view model, aliased here as PcbViaPadStackViewModel.
 * LayerDiameters is editable only when the via is not linked to the library. A PadViaTemplate
 * change drives both a PadViaLibraryName notification and the LayerDiameters enabled state.
 * SetInitialState performs the template refresh once, so the initial state matches the current
 * values.
 */
using PcbViaPadStackViewModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.PcbViaTemplateBasedViewModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbViaTemplateBasedBehavior : BaseBehavior
    {
        public PcbViaTemplateBasedBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            // Raising a change for PadViaLibraryName lets anything bound to it re-read the name
            // whenever the template changes.
            if (propertyName == nameof(PcbViaPadStackViewModel.PadViaTemplate))
                ViewModel.EmitPropertyChangedEvent(nameof(PcbViaPadStackViewModel.PadViaLibraryName));
        }

        public override bool GetPropertyEnabled(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbViaPadStackViewModel.LayerDiameters):
                    var isLinkedToLibraryProperty = ViewModel.GetPropertyByName("IsLinkedToLibrary");
                    // Enabled only when the link flag is false and defined. A missing
                    // IsLinkedToLibrary leaves LayerDiameters enabled.
                    if (isLinkedToLibraryProperty != null)
                        return !(bool)isLinkedToLibraryProperty.Value && isLinkedToLibraryProperty.ValueDefined;
                    break;
                default:
                    return true;
            }

            return true;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbViaPadStackViewModel.PadViaTemplate):
                    UpdatePropertyEnabled(nameof(PcbViaPadStackViewModel.LayerDiameters));
                    break;
            }
        }

        public override void SetInitialState()
        {
            UpdateDependentProperties(nameof(PcbViaPadStackViewModel.PadViaTemplate));
        }
    }
}
