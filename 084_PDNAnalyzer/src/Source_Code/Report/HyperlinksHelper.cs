/*
 * Turns the section markers of an HTML report template into anchors that are unique per network or
 * layer, and builds the matching hyperlinks. Each ReportPart maps through the signatures
 * dictionary to one marker string. Sign rewrites a marker in the template by appending an id that
 * ReportUtils derives from a network or layer. The WrapAsLink methods fill linkTemplate with the
 * same marker, plus the same id where one is used, so that a link's href and onclick argument
 * equal the signed anchor text. A link only resolves if the template was signed with the id the
 * link was built with.
 */
using System;
using System.Collections.Generic;
using PDNA.Services;

namespace PDNAnalyzer.Source_Code.Report
{
    /// <summary>
    /// Stateless: every member is static and the dictionary is built once, so callers pass the
    /// template string by ref and get it back rewritten.
    /// </summary>
    public static class HyperlinksHelper
    {
        /// <summary>
        /// Names without a suffix mark a section head, and suffixed names mark subsections inside
        /// it. The NetworkDetails_* subsections, together with ArtworkByLayer_Layer, are the parts
        /// that get a per-network or per-layer id appended.
        /// </summary>
        public enum ReportPart
        {
            Header,
            LayerStack,
            ArtworkByLayer,
            ArtworkByLayer_Layer,
            GlobalSettings,
            SystemLevelPowerNetworkResults,
            SystemLevelPowerNetworkResults_Diagramm,
            SystemLevelPowerNetworkResults_Info,
            SystemLevelPowerNetworkResults_WorstMarginTable,
            NetworkDetails,
            NetworkDetails_Network,
            NetworkDetails_Image,
            NetworkDetails_Info,
            NetworkDetails_WorstMargin,
            NetworkDetails_ListOfViolations,
            NetworkDetails_VoltageSourcePerformanceSummary,
            NetworkDetails_VoltageSourcePinVoltageCurrentDetails,
            NetworkDetails_LoadPerformanceSummary,
            NetworkDetails_LoadPinVoltageCurrentDetails,
            NetworkDetails_SeriesElementPerformanceSummary,
            NetworkDetails_SeriesElementPinVoltageCurrentDetails,
            NetworkDetails_FailedViaSummary,
            NetworkDetails_ExcessiveNonViaCurrentDensity,
            NetworkDetails_ComponentDefinitionSummary,
            VoltageCurrentProbes,
            SystemSimulationMessages,
            /// <summary>
            /// JustLink has no entry in signatures, so passing it to Sign or any WrapAsLink method
            /// throws KeyNotFoundException.
            /// </summary>
            JustLink
        }

        /// <summary>
        /// Every marker and every placeholder in linkTemplate starts with this prefix, so
        /// ReportUtils.ReplaceSignature can swap them by plain substring replacement.
        /// </summary>
        private const string SignaturePrefix =
            @"signature96t0879g09870gj0m_ReportSignature_hyperlinkid_";

        /// <summary>
        /// Maps each part to its marker text. Example: LayerStack maps to the prefix followed by
        /// "layerstack". A template must contain these exact strings for Sign to find them.
        /// </summary>
        private static Dictionary<ReportPart, string> signatures = new Dictionary<ReportPart, string>()
        {
            {
                ReportPart.Header, SignaturePrefix + @"header"
            },
            {
                ReportPart.LayerStack, SignaturePrefix + @"layerstack"
            },
            {
                ReportPart.ArtworkByLayer, SignaturePrefix + @"artworkbylayer_head"
            },
            {
                ReportPart.ArtworkByLayer_Layer, SignaturePrefix + @"artworkbylayer_layer"
            },
            {
                ReportPart.GlobalSettings, SignaturePrefix + @"globalsettings"
            },
            {
                ReportPart.SystemLevelPowerNetworkResults, SignaturePrefix + @"systemlevelpowernetworkresults_head"
            },
            {
                ReportPart.SystemLevelPowerNetworkResults_Diagramm, SignaturePrefix + @"systemlevelpowernetworkresults_diagramm"
            },
            {
                ReportPart.SystemLevelPowerNetworkResults_Info, SignaturePrefix + @"systemlevelpowernetworkresults_info"
            },
            {
                ReportPart.SystemLevelPowerNetworkResults_WorstMarginTable, SignaturePrefix + @"systemlevelpowernetworkresults_worstmargintable"
            },
            {
                ReportPart.NetworkDetails, SignaturePrefix + @"networkdetails_head"
            },
            {
                ReportPart.NetworkDetails_Network, SignaturePrefix + @"networkdetails_network_head"
            },
            {
                ReportPart.NetworkDetails_Image, SignaturePrefix + @"networkdetails_network_image"
            },
            {
                ReportPart.NetworkDetails_Info, SignaturePrefix + @"networkdetails_network_info"
            },
            {
                ReportPart.NetworkDetails_WorstMargin, SignaturePrefix + @"networkdetails_network_worstmargin"
            },
            {
                ReportPart.NetworkDetails_ListOfViolations, SignaturePrefix + @"networkdetails_network_listofviolations"
            },
            {
                ReportPart.NetworkDetails_VoltageSourcePerformanceSummary, SignaturePrefix + @"networkdetails_network_voltagesourceperformancesummary"
            },
            {
                ReportPart.NetworkDetails_VoltageSourcePinVoltageCurrentDetails, SignaturePrefix + @"networkdetails_network_voltagesourcepinvoltagecurrentdetails"
            },
            {
                ReportPart.NetworkDetails_LoadPerformanceSummary, SignaturePrefix + @"networkdetails_network_loadperformancesummary"
            },
            {
                ReportPart.NetworkDetails_LoadPinVoltageCurrentDetails, SignaturePrefix + @"networkdetails_network_loadpinvoltagecurrentdetails"
            },
            {
                ReportPart.NetworkDetails_SeriesElementPerformanceSummary, SignaturePrefix + @"networkdetails_network_serieselementperformancesummary"
            },
            {
                ReportPart.NetworkDetails_SeriesElementPinVoltageCurrentDetails, SignaturePrefix + @"networkdetails_network_serieselementpinvoltagecurrentdetails"
            },
            {
                ReportPart.NetworkDetails_FailedViaSummary, SignaturePrefix + @"networkdetails_network_failedviasummary"
            },
            {
                ReportPart.NetworkDetails_ExcessiveNonViaCurrentDensity, SignaturePrefix + @"networkdetails_network_excessivenonviacurrentdensity"
            },
            {
                ReportPart.NetworkDetails_ComponentDefinitionSummary, SignaturePrefix + @"networkdetails_network_componentdefinitionsummary"
            },
            {
                ReportPart.VoltageCurrentProbes, SignaturePrefix + @"voltagecurrentprobes"
            },
            {
                ReportPart.SystemSimulationMessages, SignaturePrefix + @"messages"
            }
        };

        /// <summary>
        /// Anchor whose SignatureLinkID placeholder appears twice, once as the argument to the
        /// UnfoldFolded script call and once after '#' in href; string.Replace fills both. Example:
        /// WrapAsLink(LayerStack, "Layers") yields onclick="UnfoldFolded('prefix + layerstack')",
        /// href="#prefix + layerstack" and the text Layers.
        /// </summary>
        private static string linkTemplate =
            "<A id=\"id\" onclick=\"UnfoldFolded('" + 
            SignaturePrefix + "SignatureLinkID" +
            "')\" href=\"#" +
            SignaturePrefix + "SignatureLinkID" +
            "\">" +
            SignaturePrefix + "SignatureLinkCaption" +
            "</A>";

        private const string LinkTemplateStart =
            SignaturePrefix + "linktemplatestart";

        private const string LinkTemplateEnd =
            SignaturePrefix + "linktemplateend";

        /// <summary>
        /// Replaced first in the WrapAsLink methods, before the caption, so both placeholder spots
        /// in linkTemplate receive the marker.
        /// </summary>
        private const string LinkTemplateID =
            SignaturePrefix + "SignatureLinkID";

        private const string LinkTemplateCaption =
            SignaturePrefix + "SignatureLinkCaption";


        /// <summary>
        /// Appends the layer's hash id to every ArtworkByLayer_Layer marker in the template,
        /// matching links made by WrapAsLinkToLayer with the same layer.
        /// </summary>
        public static void SignLayerInArtwork(ref string reportTemplate, PDNA.DataModel.LayerObject layer)
        {
            Sign(ref reportTemplate, ReportPart.ArtworkByLayer_Layer, ReportUtils.GetLayerStringID(layer));
        }

        /// <summary>
        /// The id is computed once and appended to all fourteen per-network subsection markers. The
        /// template passed in is expected to hold one network's copy of those markers, since every
        /// occurrence gets the same id.
        /// </summary>
        public static void SignNetworkInNetworkDetails(ref string reportTemplate, PDNA.DataModel.NetworkModel network)
        {
            string networkStr = ReportUtils.GetNetworkStringID(network);

            // The marker stays at the front of its replacement, so signing text that was already
            // signed would append the id a second time.
            Sign(ref reportTemplate, ReportPart.NetworkDetails_Network, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_Image, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_Info, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_WorstMargin, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_ListOfViolations, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_VoltageSourcePerformanceSummary, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_VoltageSourcePinVoltageCurrentDetails, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_LoadPerformanceSummary, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_LoadPinVoltageCurrentDetails, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_SeriesElementPerformanceSummary, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_SeriesElementPinVoltageCurrentDetails, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_FailedViaSummary, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_ExcessiveNonViaCurrentDensity, networkStr);
            Sign(ref reportTemplate, ReportPart.NetworkDetails_ComponentDefinitionSummary, networkStr);
        }

        /// <summary>
        /// ReplaceSignature changes every occurrence, turning marker M into M + text. Example: with
        /// text "abc", each NetworkDetails_Image marker becomes that marker followed by "abc".
        /// </summary>
        static void Sign(ref string reportTemplate, ReportPart reportPart, string text)
        {
            ReportUtils.ReplaceSignature(ref reportTemplate, signatures[reportPart], signatures[reportPart] + text);
        }

        /// <summary>
        /// Links to an unsigned marker. This fits parts whose anchors Sign never changes, such as
        /// Header or GlobalSettings. The caption is inserted verbatim as HTML.
        /// </summary>
        public static string WrapAsLink(ReportPart reportPart, string templateStr)
        {
            return linkTemplate.
                Replace(LinkTemplateID, signatures[reportPart]).
                Replace(LinkTemplateCaption, templateStr);
        }

        /// <summary>
        /// Uses the same GetNetworkStringID as SignNetworkInNetworkDetails, so the href equals the
        /// signed anchor text for that network.
        /// </summary>
        public static string WrapAsLinkToNetwork(ReportPart reportPart, string templateStr, PDNA.DataModel.NetworkModel network)
        {
            string networkStr = ReportUtils.GetNetworkStringID(network);

            return linkTemplate.
                Replace(LinkTemplateID, signatures[reportPart] + networkStr).
                Replace(LinkTemplateCaption, templateStr);
        }

        /// <summary>
        /// Id comes from GetLayerStringID, matching SignLayerInArtwork for the same layer.
        /// </summary>
        public static string WrapAsLinkToLayer(ReportPart reportPart, string templateStr, PDNA.DataModel.LayerObject layer)
        {
            string layerStr = ReportUtils.GetLayerStringID(layer);

            return linkTemplate.
                Replace(LinkTemplateID, signatures[reportPart] + layerStr).
                Replace(LinkTemplateCaption, templateStr);
        }
    }
}
