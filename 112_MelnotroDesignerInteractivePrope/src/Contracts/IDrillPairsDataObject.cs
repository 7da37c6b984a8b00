/*
 * Extends the single drill pair contract with an indexed list of template layer pairs that callers
 * can add to, read by index, count and clear.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IDrillPairsDataObject : IDrillPairDataObject
{
    void AddTemplateLayerPair(IPCB_DrillLayerPair pcbLayerPair);

    IPCB_DrillLayerPair GetTemplateLayerPair(int index);

    void ClearTemplateLayerPairs();

    int GetTemplateLayerPairsCount();
}
