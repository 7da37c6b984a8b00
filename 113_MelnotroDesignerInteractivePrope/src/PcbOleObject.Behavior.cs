/*
 * Switches the editor commands of a PCB OLE object based on whether its editor is running.
 * RunEditorCommand is shown while EditorRunning is false, and SaveChangesCommand and
 * CancelChangesCommand while it is true. When that property exists, the two sets therefore never
 * show together. A change of EditorRunning, reported through ViewModelPropertyChanged, leads to a
 * visibility refresh of all three commands.
 */
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Autofac;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbOleObjectBehavior : BaseBehavior
    {
        public PcbOleObjectBehavior(BaseViewModel viewModel) : base(viewModel)
        {
        }

        public override bool GetPropertyVisible(string propertyName)
        {
            // Stays true when EditorRunning is missing, so all three commands then show. It also
            // stays true for any name not in the switch.
            bool visible = true;

            IViewModelProperty property;

            switch (propertyName)
            {
                case OleObjectPropertyNames.RunEditorCommand:
                    property = ViewModel.GetPropertyByName(OleObjectPropertyNames.EditorRunning);
                    if (property != null)
                        visible = !(bool)property.Value;
                    break;
                case OleObjectPropertyNames.SaveChangesCommand:
                case OleObjectPropertyNames.CancelChangesCommand:
                    property = ViewModel.GetPropertyByName(OleObjectPropertyNames.EditorRunning);
                    if (property != null)
                        visible = (bool)property.Value;
                    break;
            }

            return visible;
        }

        public override void UpdateDependentProperties(string propertyName)
        {
            // Any of these three names refreshes all three commands together, since each command's
            // visibility reads the same EditorRunning value.
            if(propertyName == OleObjectPropertyNames.EditorRunning || 
               propertyName == OleObjectPropertyNames.SaveChangesCommand || 
               propertyName == OleObjectPropertyNames.CancelChangesCommand)
            {
                UpdatePropertyVisible(OleObjectPropertyNames.RunEditorCommand);
                UpdatePropertyVisible(OleObjectPropertyNames.SaveChangesCommand);
                UpdatePropertyVisible(OleObjectPropertyNames.CancelChangesCommand);
            }
        }

        public override void ViewModelPropertyChanged(string propertyName)
        {
            // Other property changes are ignored here.
            if(propertyName == OleObjectPropertyNames.EditorRunning)
            {
                UpdateDependentProperties(OleObjectPropertyNames.EditorRunning);
            }
        }

        public override void SetInitialState()
        {
            // Passing EditorRunning is matched by UpdateDependentProperties, so all three commands
            // are refreshed here.
            UpdateDependentProperties(OleObjectPropertyNames.EditorRunning);
        }
    }
}
