// Stand-in for the host's interop enum RT_PCB.THighlightMethod.
namespace RT_PCB
{
    public enum THighlightMethod
    {
        eHighlightMethod_Flash,
        eHighlightMethod_Select
    }
}
