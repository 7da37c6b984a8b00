using RT_Outputs;

namespace Melnotro.Comments.Exporter.MultipartText
{
    /// <summary>
    /// A run of text that links to a URL; the page reports where it lies.
    /// </summary>
    public class HyperlinkPart : TextPart, IHyperlink
    {
        public HyperlinkPart(string url, string text)
            : base(text)
        {
            Url = url;
        }

        public string Url { get; }

        public string GetUrl()
        {
            return Url;
        }
    }
}
