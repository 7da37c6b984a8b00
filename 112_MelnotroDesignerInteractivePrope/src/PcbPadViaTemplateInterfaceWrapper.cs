/*
 * Wraps a pad/via template. Its name and id are captured once at construction, and equality
 * compares ids only.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    using Melnotro.Designer.InteractiveProperties.DataModel;

    public class PcbPadViaTemplateInterfaceWrapper : BaseExtrernalInterfaceWrapper
    {
        private readonly string templateName;
        private readonly string templateId;

        /// <summary>
        /// A wrapped object that is not a template leaves both name and id null.
        /// </summary>
        public PcbPadViaTemplateInterfaceWrapper(object wrappedObject) : base(wrappedObject)
        {
            var padViaTemplate = wrappedObject as RT_PCB.IPCB_PadViaTemplate;
            templateName = padViaTemplate?.GetState_TemplateName();
            templateId = padViaTemplate?.GetState_TemplateID();
        }
        public PcbPadViaTemplateInterfaceWrapper(string emptyValue) : base(emptyValue) {}

        public override string ToString()
        {
            // Placeholders show EmptyValue; otherwise the stored template name is shown, which may
            // be null.
            if(WrappedObject==null) return EmptyValue;
            return templateName;
        }

        public string TemplateId => templateId;

        public override bool Equals(object obj)
        {
            var other = obj as PcbPadViaTemplateInterfaceWrapper;
            if (other == null)
                return false;

            // Two wrappers with the same id are equal even if their names differ. Two wrappers
            // that both lack an id are also equal.
            return other.templateId == templateId;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
