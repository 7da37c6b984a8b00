namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// The property values a view sets on the control of one Presenter.
    /// </summary>
    public class ControlSettings
    {
        public List<ControlProperty> Properties { get; } = new List<ControlProperty>();
    }
}
