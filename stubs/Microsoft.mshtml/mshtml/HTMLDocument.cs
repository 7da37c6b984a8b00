// Stand-in for the browser interop interface mshtml.HTMLDocument.
namespace mshtml
{
    public interface HTMLDocument
    {
        IHTMLElementCollection getElementsByTagName(string v);
    }
}
