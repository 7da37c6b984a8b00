/*
 * Builds RepeatsNames through the shared MultipleNames creation path, passing an empty Layer2Id,
 * null, and a factory that calls the private constructor.
 */
namespace Melnotro.Sch.Core.Model
{
    public class RepeatsNames : MultipleNames
    {
        private RepeatsNames(string designator, int[] values)
            : base(designator, values)
        {
        }

        /// <summary>
        /// Hides the base Create so that callers get a RepeatsNames instance.
        /// </summary>
        public new static RepeatsNames Create(string name)
        {
            return CreateInternal<RepeatsNames>(name, Layer2Base.Design.Layer2Id.Empty, null, CreateInstance);
        }

        private static RepeatsNames CreateInstance(string designator, int[] values)
        {
            return new RepeatsNames(designator, values);
        }
    }
}
