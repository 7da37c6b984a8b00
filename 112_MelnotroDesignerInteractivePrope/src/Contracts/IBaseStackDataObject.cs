/*
 * Combines the thermal relief, template, measurement and primitive contracts for a stack object,
 * and adds a TPadMode and a callback run over each signal layer, hidden layers included.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using RT_PCB;

using System;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IBaseStackDataObject : IPcbThermalReliefDataObject, ITemplateBasedDataObject, IMeasurementSystemProvider, IPcbPrimitiveDataObject
{
    TPadMode Mode { get; set; }    

    void IterateSignalLayersIncludeHidden(Action<IPCB_LayerObject> action);
}
