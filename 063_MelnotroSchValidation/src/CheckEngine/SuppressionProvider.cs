/*
 * Works out which NoErc directives apply to a design object, a signal or a differential pair,
 * returning them as a NoErcsCollectiveInfo. The static overloads read NoErc objects straight from
 * signal data and need no schematic. The instance overloads resolve connections through the
 * schematic given at creation and gather the NoErc directives attached to the resulting connection
 * links. For objects touching several connections, each partial result is merged with
 * NoErcsCollectiveInfo.Or, starting from Empty. Types it does not recognise are logged and yield
 * Empty instead of throwing.
 */
using NLog;
using System;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Rt_Schematic;
using Melnotro.Sch.SignalCreator.Model;

namespace Melnotro.Sch.Validation.CheckEngine
{
    public partial class SuppressionProvider
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly SchematicData schematic;

        /// <summary>
        /// The constructor is private, so instances come only from
        /// CreateSchematicSuppressionProvider, which ties each one to a single schematic.
        /// </summary>
        private SuppressionProvider(SchematicData schematic)
        {
            this.schematic = schematic;
        }

        public static SuppressionProvider CreateSchematicSuppressionProvider(SchematicData schematic)
        {
            return new SuppressionProvider(schematic);
        }

        public static NoErcsCollectiveInfo GetNoErcsCollectiveInfo(SignalInfo signalInfo)
        {
            // A null signal yields Empty, which lets the differential-pair overload pass a missing
            // positive or negative signal through the null-conditional operator.
            if (signalInfo == null)
            {
                return NoErcsCollectiveInfo.Empty;
            }

            // Keeps only signal objects of type ID_NOERC and casts their Value to NoErc.
            return NoErcsCollectiveInfo.Create(signalInfo.Objects
                .Where(obj => obj.Type == TObjectId.ID_NOERC)
                .Select(obj => obj.Value)
                .Cast<NoErc>());
        }

        public static NoErcsCollectiveInfo GetNoErcsCollectiveInfo(DifferentialPairInfo differentialPair)
        {
            // Either half of the pair is enough for a directive to count, since the two signals'
            // results are combined with Or.
            return NoErcsCollectiveInfo.Or(
                GetNoErcsCollectiveInfo(differentialPair.PositiveSignal?.Info),
                GetNoErcsCollectiveInfo(differentialPair.NegativeSignal?.Info));
        }

        // Gathers information for validation purposes
        public NoErcsCollectiveInfo GetNoErcsCollectiveInfo(CoreObject coreObject)
        {
            // Starting from Empty means null input, ignored types and unknown types all return
            // Empty.
            NoErcsCollectiveInfo result = NoErcsCollectiveInfo.Empty;
            switch (coreObject)
            {
                case null:
                    break;

                case Connection connection:
                {
                    // A Connection carries only an id, so it is first resolved to its
                    // ConnectionLink in this schematic.
                    var connectionLink = schematic.GetConnectionLink(connection.Id);
                    result = GetNoErcsCollectiveInfo(connectionLink);
                }

                    break;

                case ConnectionLink connectionLink:
                {
                    result = GetNoErcsCollectiveInfo(connectionLink);
                }

                    break;

                case NetLabel netLabel:
                {
                    // A label may touch several connections; with two connection ids the result is
                    // Or(Or(Empty, first), second), and a label with no connections stays Empty.
                    foreach (var conId in netLabel.GetConnectionsIds())
                    {
                        result = NoErcsCollectiveInfo.Or(result, GetNoErcsCollectiveInfo(schematic.GetConnectionLink(conId)));
                    }
                }

                    break;

                case PartBase part:
                {
                    switch (part)
                    {
                        case CrossSheetConnector _:
                        case Port _:
                        case PowerObject _:
                        {
                            foreach (var pin in part.GetPinsBase())
                            {
                                // Pins without a connection are skipped and add nothing.
                                if (pin.HasConnection())
                                {
                                    result = NoErcsCollectiveInfo.Or(result, GetNoErcsCollectiveInfo(schematic.GetConnectionLink(pin.GetConnectionId())));
                                }
                            }
                        }

                            break;

                        // For components we only get info from blankets.
                        case Part p:
                        {
                            // GetBlanketsIds is passed as a method group rather than called, so
                            // the overload that receives it decides when to call it.
                            result = GetNoErcsCollectiveInfo(p.GetBlanketsIds);
                        }

                            break;

                        case SheetSymbol symbol:
                        {
                            result = GetNoErcsCollectiveInfo(symbol.GetBlanketsIds);
                        }

                            break;

                        default:
                        {
                            // Any other PartBase kind falls back to the overload that takes the
                            // part itself.
                            result = GetNoErcsCollectiveInfo(part);
                        }

                            break;
                    }
                }

                    break;

                case PinBase pinBase:
                {
                    result = GetNoErcsCollectiveInfo(pinBase);
                }

                    break;

                // These kinds deliberately contribute nothing and, unlike the default branch, are
                // not logged.
                case NoErc _:
                case ParameterSetBase _:
                case Probe _:
                    break;

                default:
                    Logger.Error($@"SuppresionProvider - unknown type: {coreObject.GetType().Name}");
                    break;
            }

            return result;
        }

        public NoErcsCollectiveInfo GetNoErcsCollectiveInfo(ConnectionLink connectionLink)
        {
            // Gathers the NoErc directives on the link, including those from blankets active in
            // this schematic, and wraps them as one result.
            return NoErcsCollectiveInfo.Create(connectionLink.GetDirectiveObjectsWithTheseFromBlanketsActive<NoErc>(this.schematic, true));
        }
    }
}
