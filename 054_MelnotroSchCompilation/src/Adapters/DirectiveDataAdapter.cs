namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>The data of a directive net item (parameter set, probe, no-ERC, differential pair) as the directive it belongs to gives it.</summary>
    public class DirectiveDataAdapter
    {
        public DirectiveDataAdapter(NetItemDirectiveAdapter directive)
        {
            Directive = directive;
        }

        public NetItemDirectiveAdapter Directive { get; }

        public Core.Design.DirectiveObject DirectiveObject => Directive.DirectiveObject;
    }
}
