using System.Windows.Data;
using Melnotro.Controls.Wpf.PushBinding;

namespace Melnotro.Designer.InteractiveProperties.Views;

/// <summary>
///     Using this class instead of the FreezableBinding enables a controller to access the binding.
/// </summary>
public class PresenterBinding : FreezableBinding
{
    /// <summary>
    /// Hands out the inner binding so code outside the markup can inspect it; Binding comes from
    /// the base class.
    /// </summary>
    public Binding GetBinding()
    {
        return Binding;
    }
}
