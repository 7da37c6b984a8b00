namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// A dependency-property value, and optionally a binding, that ControlInitializer applies to a
    /// generated control.
    /// </summary>
    public class ControlProperty
    {
        public string Name { get; set; }

        public object Value { get; set; }

        public PresenterBinding Binding { get; set; }
    }
}
