/*
 * A property difference for a collection property, holding one object difference per changed item.
 * Items are appended by AddItem in call order and exposed only as an enumerable.
 */
using System.Collections.Generic;

namespace Melnotro.Comparison.Contracts.Differences
{
    public class CollectionPropertyDifference : PropertyDifference
    {
        private readonly List<ObjectDifference> items = new List<ObjectDifference>();

        public CollectionPropertyDifference(string displayText)
            : base(displayText)
        {
        }

        public IEnumerable<ObjectDifference> Items => items;

        public void AddItem(ObjectDifference item)
        {
            items.Add(item);
        }
    }
}
