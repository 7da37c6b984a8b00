/*
 * Pairs a 3D model type value with its display label, both fixed at construction. The ModelType
 * getter in Body3dModelTypesViewModel matches these values, and ToString shows the label.
 */
using Melnotro.Controls.Wpf;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes
{
    class Body3dModelTypeViewModel : NotifyPropertyChangedBase
    {
        public Body3dModelTypeViewModel(T3DModelType modelType, string name)
        {
            ModelType = modelType;
            Name = name;
        }

        public T3DModelType ModelType { get; }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
