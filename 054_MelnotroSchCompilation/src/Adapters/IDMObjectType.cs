/*
 * Lists the kinds of schematic data-model objects, from blankets, buses and nets to pins, ports,
 * signal nodes and violations, as one flat enum with no explicit values.
 */
namespace Melnotro.Sch.Compilation.Adapters
{
    public enum IDMObjectType
    {
        /// <summary>
        /// Members take implicit values in declaration order, so eBlanket is 0 and each next member
        /// adds 1; inserting or reordering members shifts every later value.
        /// </summary>
        eBlanket,
        eBus,
        eChannelClass,
        eClassCluster,
        eComponentClass,
        eCrossSheet,
        eDifferentialPair,
        eDifferentialPairClass,
        eDirective,
        eDocument,
        eHarnessConnector,
        eHarnessEntry,
        eImplementation,
        eLabel,
        eLine,
        eNet,
        eNetClass,
        eNote,
        eParameter,
        ePart,
        ePin,
        ePort,
        ePowerObject,
        eReuseBlock,
        eReuseBlocks,
        eReuseComponent,
        eRoom,
        eRule,
        eSheetEntry,
        eSheetSymbol,
        eSignal,
        eSignalLink,
        eSignalManager,
        eSignalNodeCrossSheet,
        eSignalNodeDirective,
        eSignalNodeHarnessEntry,
        eSignalNodeLabel,
        eSignalNodePin,
        eSignalNodePort,
        eSignalNodePowerObject,
        eSignalNodeSheetEntry,
        eSubNet,
        eTextFrame,
        eViolation,
        /// <summary>
        /// With 44 members before it, eLast equals 44, the count of the other kinds.
        /// </summary>
        eLast,
    }
}
