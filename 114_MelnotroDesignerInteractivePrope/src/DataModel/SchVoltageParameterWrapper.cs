/*
 * Parameter wrapper whose shown name can be replaced by a display name, while the underlying name
 * stays reachable through OriginalName.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchVoltageParameterWrapper : SchParameterWrapper
    {
        public SchVoltageParameterWrapper(object wrappedObject, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
            : base(wrappedObject, dataObject)
        {
        }

        public override string Name
        {
            // A null or empty DisplayName falls back to OriginalName; writes always go to the base
            // name.
            get => WrappedObject == null ? string.Empty : string.IsNullOrEmpty(DisplayName) ? OriginalName : DisplayName;
            set => base.Name = value;
        }

        public string OriginalName => base.Name;

        public string DisplayName { get; set; }
    }
}
