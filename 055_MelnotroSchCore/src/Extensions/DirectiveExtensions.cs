/*
 * Decides, from a directive's blankets and connections looked up through caller-supplied
 * delegates, whether the directive is floating or sits on just one connection link.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using System;
using System.Linq;

namespace Melnotro.Sch.Core.Extensions
{
    public static class DirectiveExtensions
    {
        /// <summary>
        /// A directive on any blanket is never floating. With exactly one connection, it is
        /// floating when that connection is empty and has no net labels, no pins and one directive
        /// object; otherwise it is floating only with no connections. A lookup that returns no
        /// Connection gives false.
        /// </summary>
        public static bool IsFloating(this DirectiveObject directive, Func<Layer2Id, SchematicObject> dataProvider)
        {
            var blanketsIds = directive.GetBlanketsIds();
            if (blanketsIds.Count > 0)
            {
                return false;
            }

            var connectionIds = directive.GetConnectionsIds();

            if (connectionIds.Count == 1)
            {
                var connection = dataProvider(connectionIds[0]) as Connection;
                if (connection is IConnectionEmpty && connection.GetNetLabelsIds().Count == 0 && connection.GetDirectiveObjectsIds().Count == 1 && !connection.GetConnectedPinsIds().Any())
                {
                    return true;
                }
            }

            return connectionIds.Count == 0;
        }

        /// <summary>
        /// False with blankets or no connections, true with one connection; with several, each
        /// connection's link Id must equal the first's, so c1 and c2 on link L give true, while
        /// adding c3 on link M gives false.
        /// </summary>
        public static bool IsPlacedOnlyOnSingleConnectionLink(this DirectiveObject directive, Func<Layer2Id, ConnectionLink> connectionLinksProvider)
        {
            var isPlacedOnlyOnSingleConnectionLink = false;
            var blanketsIds = directive.GetBlanketsIds();
            if (blanketsIds.Count <= 0)
            {
                var connectionIds = directive.GetConnectionsIds();
                if (connectionIds.Count > 0)
                {
                    isPlacedOnlyOnSingleConnectionLink = true;
                    if (connectionIds.Count != 1)
                    {
                        var linkIntegrityEssentialData = connectionLinksProvider(connectionIds[0]).Id;
                        for (var index = 1; index < connectionIds.Count; index++)
                        {
                            if (connectionLinksProvider(connectionIds[index]).Id != linkIntegrityEssentialData)
                            {
                                isPlacedOnlyOnSingleConnectionLink = false;
                                break;
                            }
                        }
                    }
                }
            }
            return isPlacedOnlyOnSingleConnectionLink;
        }
    }
}
