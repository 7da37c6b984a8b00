/*
 * Declares a visitor with one Visit overload per schematic object type, so an object's Accept call
 * can pick the overload for its own type.
 */
using Melnotro.Sch.DataModel.Objects;

namespace Melnotro.Sch.Core.Design
{
    public interface ISchObjectVisitor
    {
        void Visit(Blanket blanket);
        void Visit(Bus bus);
        void Visit(BusEmpty busEmpty);
        void Visit(BusEntry busEntry);
        void Visit(CompileMask compileMask);
        void Visit(CrossSheetConnector crossSheet);
        void Visit(DifferentialPair diffPair);
        void Visit(HarnessConnector harnessConnector);
        void Visit(ManualJunction manualJunction);
        void Visit(Net net);
        void Visit(NetEmpty netEmpty);
        void Visit(NetLabel netLabel);
        void Visit(NoErc noErc);
        void Visit(ParameterSet parameterSet);
        void Visit(Part part);
        void Visit(Port port);
        void Visit(PowerObject powerObject);
        void Visit(Probe probe);
        void Visit(SheetSymbol sheetSymbol);
        void Visit(SignalHarness signalHarness);
        void Visit(SignalHarnessEmpty signalHarnessEmpty);
        /// <summary>
        /// Overloads are chosen by the argument's declared type, not its runtime type, so a caller
        /// holding a reference declared as BaseObject reaches this overload whatever the object
        /// really is.
        /// </summary>
        void Visit(BaseObject baseObject);
        void Visit(Polygon polygon);
        void Visit(NoErcInactive noErcInactive);
        void Visit(BlanketCollapsed blanketCollapsed);
        void Visit(CompileMaskCollapsed compileMaskCollapsed);
        void Visit(Label label);
        void Visit(Parameter parameter);
        void Visit(TextFrame textFrame);
    }
}
