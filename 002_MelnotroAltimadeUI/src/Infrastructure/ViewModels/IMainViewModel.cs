namespace Melnotro.Altimade.UI.Infrastructure.ViewModels;

/// <summary>
/// The view model of the main view: it loads its data once the view is shown and lets it go when the view closes.
/// </summary>
public interface IMainViewModel
{
    void LoadData();

    void UnloadData();
}
