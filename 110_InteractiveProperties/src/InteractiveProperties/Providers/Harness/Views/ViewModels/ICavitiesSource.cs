/*
 * Source contract exposing the data objects that own cavities, plus a flag saying whether a
 * counterpart on wiring exists.
 */
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using System.Collections.Generic;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public interface ICavitiesSource
    {
        IEnumerable<ICavitiesOwnerDataObject> DataObjects { get; }
        bool HasCounterpartOnWiring { get; }
    }
}
