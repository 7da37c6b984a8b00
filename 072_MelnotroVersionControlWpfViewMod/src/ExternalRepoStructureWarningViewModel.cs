namespace Melnotro.VersionControl.Wpf.ViewModels
{
    /// <summary>
    /// The repository is laid out in a way that the design repository does not manage.
    /// </summary>
    public class ExternalRepoStructureWarningViewModel : WarningViewModel
    {
        public ExternalRepoStructureWarningViewModel(bool isVisible)
        {
            Initialize(isVisible);
        }

        public void Initialize(bool isVisible)
        {
            IsVisible = isVisible;
        }
    }
}
