// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Definition.PadstackHoleRange: the layers a padstack hole spans.
namespace Ansys.Ansoft.Edb.Definition
{
    public enum PadstackHoleRange
    {
        kUpperPadToLowerPad
    }
}
