// Stand-in for the program's list of part request commands.
using Melnotro.Controls.Wpf;

namespace Melnotro.Edp.Search.Common.View.PartRequest.ViewModels.CommonTemplates
{
    public class PartRequestCommandsViewModel
    {
        public ObservableCollectionEx<PartRequestCommandViewModel> Commands { get; } = new ObservableCollectionEx<PartRequestCommandViewModel>();
    }
}
