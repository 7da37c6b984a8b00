/*
 * Source contract exposing the data objects that own associated parts, as a sequence.
 */
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using System.Collections.Generic;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels
{
    public interface IAssociatedPartSource
    {
        IEnumerable<IAssociatedPartsOwnerDataObject> DataObjects { get; }
    }
}
