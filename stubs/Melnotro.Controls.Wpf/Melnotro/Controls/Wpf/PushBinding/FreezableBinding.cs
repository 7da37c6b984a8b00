// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.PushBinding.FreezableBinding: a binding that can be declared as a freezable.
using System.Windows;
using System.Windows.Data;

namespace Melnotro.Controls.Wpf.PushBinding
{
    public class FreezableBinding : Freezable
    {
        protected Binding Binding { get; } = new Binding();

        public PropertyPath Path
        {
            get => Binding.Path;
            set => Binding.Path = value;
        }

        protected override Freezable CreateInstanceCore() => new FreezableBinding();
    }
}
