/*
 * Immutable pair of two strings, both fixed by the constructor and read back through GetFirst and
 * GetSecond; a null passed in is returned as null.
 */
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchStringPair : ISchStringPair
    {
        private readonly string first;

        private readonly string second;

        public SchStringPair(string first, string second)
        {
            this.first = first;
            this.second = second;
        }

        public string GetFirst()
        {
            return this.first;
        }

        public string GetSecond()
        {
            return this.second;
        }
    }
}
