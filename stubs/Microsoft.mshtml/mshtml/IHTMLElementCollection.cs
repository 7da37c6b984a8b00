// Stand-in for the browser interop interface mshtml.IHTMLElementCollection.
namespace mshtml
{
    public interface IHTMLElementCollection : System.Collections.IEnumerable
    {
    }
}
