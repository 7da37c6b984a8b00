/*
 * Code-behind for the cartesian and polar location views, whose constructors only build the
 * element trees declared in their XAML markup.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// LocationCartesianView.xaml
    /// </summary>
    public partial class LocationCartesianView
    {
        public LocationCartesianView()
        {
            // Named elements from the markup stay null until this call, so code touching them must
            // run after it.
            InitializeComponent();
        }
    }

    /// <summary>
    /// LocationPolarView.xaml
    /// </summary>
    public partial class LocationPolarView
    {
        public LocationPolarView()
        {
            InitializeComponent();
        }
    }
}
