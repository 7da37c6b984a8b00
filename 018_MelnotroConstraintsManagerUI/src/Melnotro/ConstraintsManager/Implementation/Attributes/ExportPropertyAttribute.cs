/*
 * Marks a property for export with a property key, a group key, a sort order and a compact-mode
 * flag, and carries a description through the DescriptionAttribute base. The shorter constructors
 * chain to the longer ones, filling order with 0 and allowInCompactMode with true.
 */
using System;
using System.ComponentModel;

namespace Melnotro.ConstraintsManager.Implementation.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ExportPropertyAttribute : DescriptionAttribute
    {
        private readonly bool allowInCompactMode;
        private readonly string propertyKey;
        private readonly string groupKey;
        private readonly int order;

        /// <summary>
        /// This constructor has no separate description, so the chained constructor passes
        /// propertyKey to the base and Description returns the property key.
        /// </summary>
        public ExportPropertyAttribute(string propertyKey, string groupKey)
            : this(propertyKey, groupKey, 0, true)
        {
        }

        /// <summary>
        /// A call with three string arguments binds here, so its middle string is the description;
        /// a string, string, int call binds to the order overload instead.
        /// </summary>
        public ExportPropertyAttribute(string propertyKey, string description, string groupKey)
            : this(propertyKey, description, groupKey, 0, true)
        {
        }

        public ExportPropertyAttribute(string propertyKey, string groupKey, int order, bool allowInCompactMode = true)
            : base(propertyKey)
        {
            this.propertyKey = propertyKey;
            this.groupKey = groupKey;
            this.order = order;
            this.allowInCompactMode = allowInCompactMode;
        }

        public ExportPropertyAttribute(string propertyKey, string description, string groupKey, int order, bool allowInCompactMode = true)
            : base(description)
        {
            this.propertyKey = propertyKey;
            this.groupKey = groupKey;
            this.order = order;
            this.allowInCompactMode = allowInCompactMode;
        }

        public bool AllowInCompactMode => allowInCompactMode;

        public string PropertyKey => propertyKey;

        public string GroupKey => groupKey;

        public int Order => order;
    }
}
