// Stand-in for the Ansys EDB library's Ansys.Ansoft.Edb.Definition.PadType: the kinds of pad of a padstack layer.
namespace Ansys.Ansoft.Edb.Definition
{
    public enum PadType
    {
        kRegularPad,
        kAntiPad,
        kThermalRelief
    }
}
