/*
 * Adapts a schematic rule to the parameter wrapper shape by splitting its parent object's
 * description into a name and a value, and hides the name, lock and library-synchronize controls.
 */
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchRuleWrapper : SchParameterWrapper
    {
        public SchRuleWrapper(object wrappedObject, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
            : base(wrappedObject, dataObject)
        {
        }

        public SchRuleWrapper(object wrappedObject, bool isReadOnly, ISch_ParameterSet parameterSet, IWrapperGroupEditDataObject<SchParameterWrapper> dataObject)
            : base(wrappedObject, isReadOnly, parameterSet, dataObject)
        {
        }


        public override string Name
        {
            get => WrappedObject == null ? string.Empty : GetName();
            // Writes are ignored because both the name and the value come from the description.
            set {}
        }

        public override string Value
        {
            get => WrappedObject == null ? string.Empty : GetValue();
            set
            {
            }
        }

        public override bool ShowName => false;
        
        public override bool ShowLocked => false;
        
        public override bool ShowLibrarySynchronize => false;

        private string GetName()
        {
            var description = ParentObject?.GetState_Description();
            if (string.IsNullOrEmpty(description))
            {
                return "Rule";
            }

            var index = description.IndexOf('[');
            if (index == -1)
            {
                return description;
            }

            // Keeps the trimmed text before the first '[', so "Max Width [10mil]" gives "Max
            // Width"; with no '[' the whole description is the name.
            return description.Substring(0, index)?.Trim();
        }

        private string GetValue()
        {
            var description = ParentObject?.GetState_Description();
            if (string.IsNullOrEmpty(description))
            {
                return "Undefined Rule";
            }

            var beginIndex = description.IndexOf('[');
            if (beginIndex == -1)
            {
                return description;
            }

            // Takes the text after the first '[', drops the description's last character and trims
            // the result. In "Max Width [10mil]" the '[' is at index 10 and the length is 17, so
            // Substring(11, 5) gives "10mil".
            return description.Substring(beginIndex + 1, description.Length - (beginIndex + 2))?.Trim();
        }
    }
}
