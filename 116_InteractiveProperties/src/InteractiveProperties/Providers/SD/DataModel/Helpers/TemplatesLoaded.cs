/*
 * Declares a callback type that receives a sequence of loaded file descriptors.
 */
namespace InteractiveProperties.Providers.SD.DataModel.Helpers
{
    using System.Collections.Generic;

    public delegate void TemplatesLoaded(IEnumerable<FileDescriptor> fileDescriptors);
}
