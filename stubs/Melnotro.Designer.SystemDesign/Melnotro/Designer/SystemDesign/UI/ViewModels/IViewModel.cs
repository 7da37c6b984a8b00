// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.UI.ViewModels.IViewModel: a dialog view model.
using System;

namespace Melnotro.Designer.SystemDesign.UI.ViewModels
{
    public interface IViewModel
    {
        Type ExpectedType { get; }

        void Initialize(object options);

        object GetResult();
    }
}
