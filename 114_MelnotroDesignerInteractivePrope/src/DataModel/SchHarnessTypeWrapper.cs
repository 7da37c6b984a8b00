/*
 * Wraps a harness type name so that two wrappers compare by the wrapped string rather than by
 * reference. Equal names therefore match in lookups and selections, and equal wrappers hash alike.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchHarnessTypeWrapper : BaseWrapper
    {
        public SchHarnessTypeWrapper(object wrappedObject) : base(wrappedObject)
        {
        }

        public SchHarnessTypeWrapper(string emptyValue) : base(emptyValue)
        {
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SchHarnessTypeWrapper other) || other == null)
            {
                return false;
            }

            bool thisIsEmpty = WrappedObject == null;
            bool otherIsEmpty = other.WrappedObject == null;
            if (thisIsEmpty != otherIsEmpty)
            {
                return false;
            }

            // Two empty wrappers count as equal.
            if (thisIsEmpty)
            {
                return true;
            }

            // Compared as string values, so two separate "A" instances make equal wrappers.
            return (string)WrappedObject == (string)other.WrappedObject;
        }

        public override int GetHashCode()
        {
            // Empty wrappers hash to 0, which keeps them consistent with all empty wrappers being
            // equal.
            if (WrappedObject == null)
            {
                return 0;
            }

            return WrappedObject.GetHashCode();
        }
    }
}
