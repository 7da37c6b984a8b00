/*
 * Gives a view model the bundle and bundle connection objects to show, together with the
 * measurement system it uses.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;
using System.Collections.Generic;

namespace InteractiveProperties.Providers.Harness.Views.Contracts
{
    /// <summary>
    /// Data source for harness bundle/bundle connection <see cref="IHarnessBundleObject"/>.
    /// </summary>
    public interface IHarnessBundleObjectsSource
    {
        MeasurementSystem MeasurementSystem { get; }
        IEnumerable<IHarnessBundleObject> BundleObjects { get; }
    }
}
