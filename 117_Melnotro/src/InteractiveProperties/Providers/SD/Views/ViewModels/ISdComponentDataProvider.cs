/*
 * Gives view models access to a component's SD parameter collection.
 */
using InteractiveProperties.Providers.SD.DataModel.Wrappers;

namespace InteractiveProperties.Providers.SD.Views.ViewModels;

public interface ISdComponentDataProvider
{
    SdParameterWrapperCollection Parameters { get; }
}
