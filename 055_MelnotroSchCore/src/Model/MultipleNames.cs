using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Model
{
    /// <summary>
    /// A designator and the channel values it stands for: "Repeat(U,1,4)" is U with the values 1
    /// to 4 and the names U1 to U4; any other designator is itself, with no channel.
    /// </summary>
    public class MultipleNames
    {
        public const int NoChannel = -1;

        private readonly int[] values;

        protected MultipleNames(string designator, int[] values)
        {
            Designator = designator;
            this.values = values;
        }

        public string Designator { get; }

        public IReadOnlyList<int> Values => values;

        public IReadOnlyList<int> GetValues() => values;

        public bool IsRepeat => values.Length > 0;

        public int Count => values.Length;

        public int GetValue(int index) => values[index];

        public virtual IEnumerable<string> GetNames()
        {
            return IsRepeat ? values.Select(value => Designator + value) : new[] { Designator };
        }

        public static MultipleNames Create(string name)
        {
            return CreateInternal(name, Layer2Id.Empty, null, (designator, values) => new MultipleNames(designator, values));
        }

        /// <summary>
        /// Parses the name and builds the instance through the factory, so a derived class gets
        /// its own type. The owner id and entry are for derived names that depend on where the
        /// sheet symbol stands.
        /// </summary>
        protected static T CreateInternal<T>(string name, Layer2Id ownerId, object entry, Func<string, int[], T> factory)
            where T : MultipleNames
        {
            if (SheetSymbolUtils.IsRepeatName(name ?? string.Empty, out int begin, out int end, out string designator))
            {
                return factory(designator, Enumerable.Range(begin, end - begin + 1).ToArray());
            }

            return factory(name ?? string.Empty, new int[0]);
        }
    }
}
