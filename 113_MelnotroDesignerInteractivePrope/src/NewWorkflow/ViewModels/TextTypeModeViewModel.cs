/*
 * An immutable description of one text type mode, holding its display name, whether it is
 * multi-line, and the TextTypeViewModel that owns it, all set in the constructor.
 */
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TextTypeModeViewModel : NotifyPropertyChangedBase
    {
        public TextTypeModeViewModel(bool isMultiLine, string name, TextTypeViewModel owner)
        {
            IsMultiLine = isMultiLine;
            Name = name;
            Owner = owner;
        }
        
        public bool IsMultiLine { get; }

        public string Name { get; }
        
        public TextTypeViewModel Owner { get; }
    }
}
