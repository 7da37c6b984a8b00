namespace Melnotro.Comments.Exporter.MultipartText
{
    /// <summary>
    /// A run of plain text in a report cell; a string is one.
    /// </summary>
    public class TextPart
    {
        public TextPart(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public static implicit operator TextPart(string text)
        {
            return new TextPart(text);
        }
    }
}
