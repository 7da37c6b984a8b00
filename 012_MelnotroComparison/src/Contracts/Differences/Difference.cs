/*
 * Base for every reported difference, holding the display text and name given at construction.
 */
using System;

namespace Melnotro.Comparison.Contracts.Differences
{
    public abstract class Difference
    {
        public Difference(String displayText, String name)
        {
            this.DisplayText = displayText;
            this.Name = name;
        }

        public string DisplayText { get; }
        public string Name { get; }
    }
}
