/*
 * Wraps a component display mode number for selection lists. The wrapper carries a selectable flag
 * and a display label that is computed on the first ToString call and then kept, which works
 * because mode and the custom name are readonly. Equality and hashing use the mode number only.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel
{
    public class SchComponentModeWrapper : BaseWrapper
    {
        private readonly byte mode;
        private readonly string customModeName;
        private string displayString;

        public SchComponentModeWrapper(byte mode, string customModeName, bool isSelectable)
            : base(null)
        {
            this.mode = mode;
            this.customModeName = customModeName;
            IsSelectable = isSelectable;
        }

        public bool IsSelectable { get; }
        public byte Mode
        {
            get { return mode; }
        }

        /// <summary>
        /// Mode 0 is always "Normal". For any other mode a non-empty custom name wins, and a null
        /// or empty one falls back to "Alternate N"; for example, mode 2 with no name gives
        /// "Alternate 2".
        /// </summary>
        private string ToDisplayString()
        {
            if (mode == 0)
            {
                return "Normal";
            }

            if (string.IsNullOrEmpty(customModeName))
            {
                return "Alternate " + mode;
            }

            return customModeName;
        }

        public override string ToString()
        {
            return displayString ?? (displayString = ToDisplayString());
        }

        /// <summary>
        /// Wrappers with the same mode but different custom names or selectability compare equal,
        /// which matches GetHashCode hashing the mode alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherWrapper = obj as SchComponentModeWrapper;
            if (otherWrapper == null)
            {
                return false;
            }

            return Equals(otherWrapper.mode, mode);
        }
        public override int GetHashCode()
        {
            return mode.GetHashCode();
        }
    }
}
