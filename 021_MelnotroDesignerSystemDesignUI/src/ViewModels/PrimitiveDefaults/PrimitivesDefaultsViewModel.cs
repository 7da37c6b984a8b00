namespace Melnotro.Designer.SystemDesign.UI.ViewModels.PrimitiveDefaults
{
    /// <summary>
    /// The view model of the primitive defaults page, shared through ViewModelLocator.
    /// </summary>
    public class PrimitivesDefaultsViewModel : ViewModelBase
    {
    }
}
