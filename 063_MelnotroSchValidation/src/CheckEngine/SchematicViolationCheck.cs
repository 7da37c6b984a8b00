/*
 * Defines an abstract base for schematic checks that visit compiled schematic objects and gather
 * violations through the inherited ViolationCheck list. Every visit method is an empty hook, so a
 * derived check reacts only to the object kinds it overrides. Visiting a SchematicData records it
 * in Schematic and builds a SuppressionProvider for it in Suppression. Derived checks then use
 * both while visiting that schematic's objects. A derived check that overrides
 * Visit(SchematicData) must call the base version, or both properties stay null.
 */
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.Validation.CheckEngine
{
    public abstract class SchematicViolationCheck : ViolationCheck, ISchObjectVisitor
    {
        /// <summary>
        /// Only Visit(SchematicData) assigns these, so they describe the schematic visited most
        /// recently and replace the previous one's values on each new schematic.
        /// </summary>
        protected SchematicData Schematic { get; private set; }
        protected SuppressionProvider Suppression { get; private set; }

        /// <summary>
        /// The error kinds go to ViolationCheck, which exposes them unchanged as ErrorKinds.
        /// </summary>
        protected SchematicViolationCheck(params RT_Workspace.TErrorKind[] errorKinds) : base(errorKinds)
        {
        }

        public virtual void Visit(CompiledData compiledData)
        {
        }

        public virtual void Visit(ProjectData project)
        {
        }

        public virtual void Visit(SchematicData schematic)
        {
            this.Schematic = schematic;
            // The provider is created after Schematic is set and is bound to this same schematic,
            // so its connection-link lookups resolve against the data being visited.
            this.Suppression = SuppressionProvider.CreateSchematicSuppressionProvider(schematic);
        }

        public virtual void Visit(Blanket blanket)
        {
        }

        public virtual void Visit(Bus bus)
        {
        }

        public virtual void Visit(BusEmpty busEmpty)
        {
        }

        public virtual void Visit(BusEntry busEntry)
        {
        }

        public virtual void Visit(CompileMask compileMask)
        {
        }

        public virtual void Visit(CrossSheetConnector crossSheet)
        {
        }

        public virtual void Visit(DifferentialPair diffPair)
        {
        }

        public virtual void Visit(HarnessConnector harnessConnector)
        {
        }

        public virtual void Visit(ManualJunction manualJunction)
        {
        }

        public virtual void Visit(Net net)
        {
        }

        public virtual void Visit(NetEmpty netEmpty)
        {
        }

        public virtual void Visit(NetLabel netLabel)
        {
        }

        public virtual void Visit(NoErc noErc)
        {
        }

        public virtual void Visit(ParameterSet parameterSet)
        {
        }

        public virtual void Visit(Part part)
        {
        }

        public virtual void Visit(Port port)
        {
        }

        public virtual void Visit(PowerObject powerObject)
        {
        }

        public virtual void Visit(Probe probe)
        {
        }

        public virtual void Visit(SheetSymbol sheetSymbol)
        {
        }

        public virtual void Visit(SignalHarness signalHarness)
        {
        }

        public virtual void Visit(SignalHarnessEmpty signalHarnessEmpty)
        {
        }

        /// <summary>
        /// This visit and the seven that follow are not virtual, so derived checks cannot override
        /// them and these object kinds are ignored by every check built on this class.
        /// </summary>
        public void Visit(BaseObject baseObject)
        {
        }

        public void Visit(Polygon polygon)
        {
        }

        public void Visit(NoErcInactive noErcInactive)
        {
        }

        public void Visit(BlanketCollapsed blanketCollapsed)
        {
        }

        public void Visit(CompileMaskCollapsed compileMaskCollapsed)
        {
        }

        public void Visit(Label label)
        {
        }

        public void Visit(Parameter parameter)
        {
        }

        public void Visit(TextFrame textFrame)
        {
        }

        /// <summary>
        /// Unlike the non-virtual group above, connection links can be handled by overriding this
        /// method.
        /// </summary>
        public virtual void Visit(ConnectionLink connectionLink)
        {
        }

        /// <summary>
        /// Empty by default; a derived check can override it to do work that is not tied to one
        /// visited object.
        /// </summary>
        public virtual void Finish()
        {
        }
    }
}
