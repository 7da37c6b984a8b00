namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// A width offered in the routing width list: its text, its value, and for the rule's
    /// minimum, preferred and maximum widths the word that says which one it is.
    /// </summary>
    public struct AvailableWidthValue
    {
        public AvailableWidthValue(string text, int value)
        {
            Text = text;
            Value = value;
            IsPredefined = false;
            Description = null;
        }

        public string Text { get; }

        public int Value { get; }

        public bool IsPredefined { get; set; }

        public string Description { get; set; }

        public override string ToString() => Text;
    }
}
