namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// The size of the dialog window a provider asks the panel to open.
    /// </summary>
    public class DialogViewSettings
    {
        public DialogViewSettings(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
