using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Makes the classic view of a view model, from its saved layout or from its property list.
    /// </summary>
    public interface IViewGenerator
    {
        IView CreateView(Border parent, IViewModel viewModel, DisplayMode displayMode = DisplayMode.DisplayMode_Normal, bool isWarmup = false);
    }
}
