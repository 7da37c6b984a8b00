/*
 * Pairs a 3D model source value with its display name, both fixed at construction. ToString
 * returns the name, so the object shows as that text wherever it is displayed as a string.
 */
using Melnotro.Controls.Wpf;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes
{
    class Body3dModelSourceViewModel : NotifyPropertyChangedBase
    {
        public Body3dModelSourceViewModel(TModelSource modelSource, string name)
        {
            ModelSource = modelSource;
            Name = name;
        }
        
        public TModelSource ModelSource { get; }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
