/*
 * Contract for the data source behind the physical model editor: it reports the measurement
 * system, whether a model is available and the current models, and lets the editor update or
 * remove one.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InteractiveProperties.Providers.Harness.Views.Contracts
{
    /// <summary>
    /// Data source for schematic physical model <see cref="SchPhysicalModelWrapper"/>.
    /// </summary>
    public interface ISchPhysicalModelSource
    {
        MeasurementSystem MeasurementSystem { get; }
        public bool IsModelAvailable { get; }
        IEnumerable<SchPhysicalModelWrapper> PhysicalModels { get; }
        /// <summary>
        /// Asynchronous, so callers await the returned parameter.
        /// </summary>
        Task<ISch_ImageParameter> UpdatePhysicalModel(ISch_ImageParameter parameter, bool isMainModel, SchHarnessAssociatedPartWrapper associatedPart, Action datamodelSetter);
        void RemovePhysicalModel(SchPhysicalModelWrapper parameter);
    }
}
