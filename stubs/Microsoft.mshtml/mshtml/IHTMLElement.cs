// Stand-in for the browser interop interface mshtml.IHTMLElement; an embedded interop VARIANT reads as dynamic.
namespace mshtml
{
    public interface IHTMLElement
    {
        dynamic getAttribute(string strAttributeName, int lFlags = 0);
    }
}
