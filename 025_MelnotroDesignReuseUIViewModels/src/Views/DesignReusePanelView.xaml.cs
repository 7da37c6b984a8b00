namespace Melnotro.DesignReuse.UI.Views
{
    /// <summary>
    /// The Design Reuse panel; its data context is the DesignReusePanelViewModel.
    /// </summary>
    public partial class DesignReusePanelView
    {
        public DesignReusePanelView()
        {
            InitializeComponent();
        }
    }
}
