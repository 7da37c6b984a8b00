/*
 * Picks the builder that matches the concrete harness data type: a wiring diagram gets a
 * HarnessWiringDiagramBuilder and a layout drawing gets a HarnessLayoutDrawingBuilder.
 */
using Melnotro.Har.Base.DesignUtils;
using Melnotro.Har.LayoutDrawing.DesignUtils;
using Melnotro.Har.WiringDiagram.DesignUtils;
using Melnotro.Sch.Interfaces.Objects.Harness;

namespace Melnotro.Har.Core.DesignUtils.Factories
{
    public static class HarnessDocumentBuilderFactory
    {
        public static HarnessDocumentBuilder CreateBuilder(ISchDataHarnessDocument dataDocument)
        {
            switch (dataDocument)
            {
                case ISchDataHarnessWiringDiagram hwd:
                    return new HarnessWiringDiagramBuilder(hwd);

                case ISchDataHarnessLayoutDrawing schHld:
                    return new HarnessLayoutDrawingBuilder(schHld);

                // Any other type gives null, and so does null input, because no type pattern
                // matches null. Callers must check the result.
                default:
                    return null;
            }
        }
    }
}
