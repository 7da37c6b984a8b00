namespace Melnotro.Designer.InteractiveProperties.Views.ViewModels
{
    /// <summary>
    /// Marks a view model whose objects carry text drawn in a stroke or TrueType font.
    /// </summary>
    public interface ITextViewModel
    {
    }
}
