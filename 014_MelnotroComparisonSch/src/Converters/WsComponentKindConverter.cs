/*
 * Turns a workspace component kind into display text by indexing Consts.cComponentKinds with the
 * value; the context is unused.
 */
using Melnotro.Comparison.Contracts;
using RT_Workspace;

namespace Melnotro.Comparison.Sch.Converters
{
    internal class WsComponentKindConverter : IValueConverter<TComponentKind>
    {
        string IValueConverter<TComponentKind>.ToString(TComponentKind value, IComparisonContext context)
        {
            return Consts.cComponentKinds[value];
        }
    }
}
