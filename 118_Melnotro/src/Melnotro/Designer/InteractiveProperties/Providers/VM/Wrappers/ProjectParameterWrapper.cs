/*
 * Exposes a project parameter's name and value by reading them from the wrapped IProjectParameter
 * on each get. Any other wrapped object, or the emptyValue constructor, leaves Parameter null, so
 * both properties return null.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.VariantManager.Contracts.Integration;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers
{
    class ProjectParameterWrapper : BaseWrapper, IProjectParameterWrapper
    {
        public ProjectParameterWrapper(object wrappedObject) : base(wrappedObject)
        {
            Parameter = wrappedObject as IProjectParameter;
        }

        public ProjectParameterWrapper(string emptyValue) : base(emptyValue)
        {
        }

        private IProjectParameter Parameter { get; }

        public string Name => Parameter?.GetState_Name();

        public string Value => Parameter?.GetState_Value();
    }
}
