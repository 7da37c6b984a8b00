/*
 * Pairs a start TV7_Layer and a stop TV7_Layer as two public mutable fields.
 */
using Basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
public struct LayerPair
{
    public TV7_Layer StartLayer;
    public TV7_Layer StopLayer;
}
