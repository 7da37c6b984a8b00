/*
 * Records the identity and change kind of one compared object, plus its nested property
 * differences. The list of nested differences is created only on the first non-empty addition.
 * Base and target net names, primitives and layer ids are left unset here and can be assigned
 * after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static Melnotro.Comparison.Helpers.CommonHelper;

namespace Melnotro.Comparison.Contracts.Differences
{
    public class ObjectDifference : Difference
    {
        public ObjectDifference(String displayText, String name, String handle, String objectKind, ChangesKind changesKind) : base (displayText, name)
        {
            this.Handle = handle;
            this.ObjectKind = objectKind;
            this.ChangesKind = changesKind;
        }

        public string Handle { get; }

        public string NetName_Base { get; set; }

        public string NetName_Target { get; set; }

        public Int32[] Primitives_Base { get; set; }

        public Int32[] Primitives_Target { get; set; }

        public Int32 LayerId_Base { get; set; }

        public Int32 LayerId_Target { get; set; }

        public string ObjectKind { get; }

        public ChangesKind ChangesKind { get; }

        /// <summary>
        /// Never null: yields an empty sequence while no difference has been added.
        /// </summary>
        public IEnumerable<PropertyDifference> PropertyDifferences => this.differences ?? Enumerable.Empty<PropertyDifference>();

        private List<PropertyDifference> differences;

        public void AddDifference(PropertyDifference difference)
        {
            // Null arguments are ignored, so this method never adds a null entry.
            if (difference == null)
            {
                return;
            }

            if (this.differences == null)
            {
                this.differences = new List<PropertyDifference>();
            }
            this.differences.Add(difference);
        }

        public void AddDifferences(IEnumerable<PropertyDifference> differences)
        {
            // Returns early on input that IsNullOrEmpty reports, so the list is not created for
            // nothing.
            if (differences.IsNullOrEmpty())
            {
                return;
            }

            if (this.differences == null)
            {
                this.differences = new List<PropertyDifference>();
            }
            this.differences.AddRange(differences);
        }
    }
}
