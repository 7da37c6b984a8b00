/*
 * Presents one net, as seen from a particular object occurrence, through INetProperties for a
 * properties view. Parameter, rule and class lists are filtered from the net's parameters and
 * wrapped in ParameterPropertiesAdapter; each list is built on first access and then reused, and
 * the local name and differential pair name are cached in plain fields the same way. The global
 * name comes from the net itself, while the local name is resolved through the logical document at
 * the occurrence's schematic file path. Colour reads use the net's line on that schematic, and
 * colour writes are sent as NetColors server commands aimed at a connection link on that
 * schematic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Utils;
using RT_PropertiesDataModel;
using ParameterUtils = Melnotro.Sch.DataModel.EngineObjects.Utils.ParameterUtils;

namespace Melnotro.Sch.Compilation.Adapters.PropertiesDataModel
{
    // ----------------------------------------------------------------------------
    //   Summary:
    //      NetPropertiesAdapter
    // ----------------------------------------------------------------------------
    public class NetPropertiesAdapter : INetProperties
    {
        // ------------------------------------------------------------------------
        //   Summary:
        //      Constructor of NetPropertiesAdapter
        // ------------------------------------------------------------------------
        public NetPropertiesAdapter(ObjectInfo objectOccurrence, NetAdapter baseNet, DocumentBaseAdapter ownerDocument)
        {
            // The occurrence decides which schematic file is used for the local name, the net
            // colour and the connection link that colour commands target.
            this.objectOccurrence = objectOccurrence;
            this.baseNet = baseNet;
            this.ownerDocument = ownerDocument;

            // The three lists and the parameter set are built on first use and then reused,
            // because each one walks the net's parameters or directive objects.
            parameters = new Lazy<IReadOnlyList<ParameterPropertiesAdapter>>(CollectParameters);
            rules = new Lazy<IReadOnlyList<ParameterPropertiesAdapter>>(CollectRules);
            classes = new Lazy<IReadOnlyList<ParameterPropertiesAdapter>>(CollectClasses);
            parameterSet = new Lazy<SCHInterfaces.IParameterSet>(FindParameterSet);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetBaseNet
        // ------------------------------------------------------------------------
        public NetAdapter GetBaseNet()
        {
            return baseNet;
        }        
        
        /// <summary>
        /// A non-empty OverrideNetName wins; null or an empty string falls back to the signal's
        /// full name.
        /// </summary>
        private static string GetFullNetNameToUse(NetAdapter net)
        {
            return string.IsNullOrEmpty(net.OverrideNetName) ? net.Signal.FullNameInfo.FullName : net.OverrideNetName;
        }

        private IReadOnlyList<ParameterPropertiesAdapter> CollectParameters()
        {
            // Parameters whose name is a directive parameter name are left out; all others are
            // kept, in the net's own order.
            return CollectSpecificParameters(baseNetParam => !Melnotro.Sch.SignalCreator.Utils.ParameterUtils.IsDirectiveParameterName(baseNetParam.DM_Name()));
        }

        private IReadOnlyList<ParameterPropertiesAdapter> CollectRules()
        {
            // Only parameters named Rule, in any letter case, are kept; ParameterPropertiesAdapter
            // then reshapes their names and values.
            return CollectSpecificParameters(baseNetParam => "Rule".Equals(baseNetParam.DM_Name(), StringComparison.OrdinalIgnoreCase));
        }

        private IReadOnlyList<ParameterPropertiesAdapter> CollectClasses()
        {
            // Both class parameter names match case-insensitively, and ParameterPropertiesAdapter
            // renames them for display.
            return CollectSpecificParameters(baseNetParam =>
                "ClassName".Equals(baseNetParam.DM_Name(), StringComparison.OrdinalIgnoreCase) ||
                "DifferentialPairClassName".Equals(baseNetParam.DM_Name(), StringComparison.OrdinalIgnoreCase));
        }

        private IReadOnlyList<ParameterPropertiesAdapter> CollectSpecificParameters(Predicate<ParameterAdapter> predicate)
        {
           
            // Each call builds a fresh list and fresh wrappers, so a parameter matched by two
            // predicates is wrapped separately in each list.
            List<ParameterPropertiesAdapter> specificParameters = new List<ParameterPropertiesAdapter>();
            foreach (var baseNetParam in baseNet.GetParameters().Where(baseNetParam => predicate(baseNetParam)))
            {
                specificParameters.Add(new ParameterPropertiesAdapter(baseNetParam));
            }

            return specificParameters;
        }

        private SCHInterfaces.IParameterSet FindParameterSet()
        {
            // The first directive that passes both checks decides the result; later directives are
            // not examined, even when that directive's owner is not an IParameterSet and null is
            // returned.
            foreach (NetItemDirectiveAdapter directiveAdapter in baseNet.GetDirectiveObjects())
            {
                // Current and power probes are skipped, so they never supply the parameter set.
                if (UDMUtils.IsCurrentOrPowerProbe(directiveAdapter))
                    continue;

                var schematicData = directiveAdapter.OwnerDocument.Schematic;
                // A directive is used only when IsPlacedOnlyOnSingleConnectionLink holds for it,
                // with links looked up through its own document's schematic.
                if (!directiveAdapter.DirectiveObject.IsPlacedOnlyOnSingleConnectionLink(schematicData.GetConnectionLink))
                    continue;

                return directiveAdapter.DirectiveObject.SchData?.GetOwner() as SCHInterfaces.IParameterSet;
            }

            return null;
        }

        private string CalculateLocalName()
        {
            string netName = String.Empty;

            // The document is the one registered at the occurrence's schematic file path, taken as
            // a DocumentLogicalAdapter; any other document type gives null and so an empty name.
            var docFlattened = ownerDocument.Project.GetDocumentByPath(objectOccurrence.Value.GetSchematicFilePath()) as DocumentLogicalAdapter;
            // Maps the given occurrence onto the matching occurrence in that document; if there is
            // no match, the name stays empty.
            ObjectInfo flattenedOccurrence = docFlattened?.GetMatchingObjectOccurrence(objectOccurrence);
            if (flattenedOccurrence != null)
            {
                var globalSignalId = flattenedOccurrence.GlobalSignal.Id;
                NetAdapter flattenedNet;
                // Occurrences with no harness entries path are looked up among ordinary nets and
                // all others among harness nets, both by the global signal id.
                if (flattenedOccurrence.HarnessEntriesPath == null)
                {
                    flattenedNet = docFlattened.GetNet(globalSignalId);
                }
                else
                {
                    flattenedNet = docFlattened.GetHarnessNet(globalSignalId);
                }

                if (flattenedNet != null)
                {
                    // we have found the specific flattened net for the expanded net, so let's get the flattened net's physical name link
                    netName = GetFullNetNameToUse(flattenedNet);
                }
            }

            // The result is empty rather than null, so GetLocalName caches a miss and does not
            // repeat the lookup.
            return netName;
        }

        private string CalculateDifferentialPairName()
        {
            string name = string.Empty;

            // The pair is looked up in the owner document by this net's id; if there is no pair,
            // the result is an empty string.
            DifferentialPairAdapter differentialPairAdapter = ownerDocument.GetDifferentialPair(baseNet.Id);
            if (differentialPairAdapter != null)
            {
                name = differentialPairAdapter.Name;
            }

            return name;
        }

        private void LaunchNetColorsCommand(string mainCommandParameter)
        {
            ObjectInfo connectionLinkOccurrence = GetConnectionLinkOccurrenceForNetColors();
            // With no connection link on this schematic, the command is not sent and the call does
            // nothing.
            if (connectionLinkOccurrence != null)
            {
                // The command carries a point, the occurrence type and the schematic file path;
                // for example, SetNetColor(4) sends "NetColorIndex=4" with them.
                Point hitLocation = GetHitLocation(connectionLinkOccurrence);
                var hitType = connectionLinkOccurrence.Type;
                string schFilePath = connectionLinkOccurrence.Value.GetSchematicFilePath();
                SchServerCommands.NetColors(mainCommandParameter, hitLocation, hitType, schFilePath);
            }
        }

        /// EDIN-10939 - in the SDK the properties command is applicable only for schematic objects,
        /// but it worked in the IDE to show properties page for connection link and not for occurrences
        /// of a given net. We want it to work and show the same properties page.
        private ObjectInfo GetConnectionLinkOccurrenceForNetColors()
        {
            ObjectInfo objectOccurrenceToUse;
            if (objectOccurrence.Value is ConnectionLink)
            {
                // An occurrence that already is a connection link is used as it is.
                objectOccurrenceToUse = objectOccurrence;
            }
            else
            {
                var schFilePath = objectOccurrence.Value.GetSchematicFilePath();
                // Otherwise the first object of the net's signal that is a connection link on the
                // same schematic file, with paths compared case-insensitively, is used; the result
                // is null if there is none.
                objectOccurrenceToUse = baseNet.Signal.Objects.FirstOrDefault(objOccurrence =>
                {
                    var connectionLink = objOccurrence.Value as ConnectionLink;
                    return connectionLink != null && connectionLink.GetSchematicFilePath().Equals(schFilePath, StringComparison.OrdinalIgnoreCase);
                });
            }

            return objectOccurrenceToUse;
        }

        private Point GetHitLocation(ObjectInfo connectionLinkOccurrence)
        {
            Point hitLocation = default;

            if (connectionLinkOccurrence.Value is ConnectionLink connectionLink)
            {
                var schematicData = connectionLink.GetSchematic(ownerDocument.Project.Schematics);
                // The first active junction of the link gives the location.
                var junction = connectionLink.GetJunctionsActive(schematicData).FirstOrDefault();
                if (junction != null)
                {
                    hitLocation = junction.Location;
                }
            }

            // Stays default(Point) when the link has no active junction or the occurrence is not a
            // connection link.
            return hitLocation;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetGlobalName
        // ------------------------------------------------------------------------
        public string GetGlobalName()
        {
            // Unlike the local name, the global name comes straight from the base net each time
            // and is not cached.
            return GetFullNetNameToUse(baseNet);
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetLocalName
        // ------------------------------------------------------------------------
        public virtual string GetLocalName()
        {
            // Computed once and kept; because CalculateLocalName never returns null, an empty
            // result is cached too.
            return localName ?? (localName = CalculateLocalName());
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      IsPowerNet
        // ------------------------------------------------------------------------
        public bool IsPowerNet()
        {
            // A net counts as power when one of its rules has the RULEKIND SupplyNets.
            return GetRuleByRuleKind("SupplyNets") != null;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      IsHighSpeedNet
        // ------------------------------------------------------------------------
        public bool IsHighSpeedNet()
        {
            // A net counts as high speed when one of its rules has the RULEKIND SignalStimulus.
            return GetRuleByRuleKind("SignalStimulus") != null;
        }
        
        private ParameterPropertiesAdapter GetRuleByRuleKind(string ruleKind)
        {
            // Reads each rule parameter's text, extracts its RULEKIND value and compares it
            // case-insensitively; a rule whose parameter is not an ISchParameter passes null text.
            // The first match is returned, or null when none matches.
            return rules.Value.FirstOrDefault(r => string.Equals(ParameterUtils.GetParamValueString((r.GetParameter() as SCHInterfaces.ISchParameter)?.GetState_Text(), "RULEKIND"), ruleKind, StringComparison.OrdinalIgnoreCase));
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetDifferentialPairName
        // ------------------------------------------------------------------------
        public string GetDifferentialPairName()
        {
            // Cached like the local name; an empty string is stored when there is no pair, so the
            // lookup runs once.
            return differentialPairName ?? (differentialPairName = CalculateDifferentialPairName());
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetParameter
        // ------------------------------------------------------------------------
        public IParameterProperties GetParameter(int index)
        {
            // The first call to any parameter member builds the list; index must be below
            // GetParametersCount().
            return parameters.Value[index];
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetParametersCount
        // ------------------------------------------------------------------------
        public int GetParametersCount()
        {
            return parameters.Value.Count;
        }
        
        // ------------------------------------------------------------------------
        //   Summary:
        //      GetRule
        // ------------------------------------------------------------------------
        public IParameterProperties GetRule(int index)
        {
            // Rules come from the Rule-named parameters, so the name and value seen here are the
            // parts split out of the rule text.
            return rules.Value[index];
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetRulesCount
        // ------------------------------------------------------------------------
        public int GetRulesCount()
        {
            return rules.Value.Count;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetClass
        // ------------------------------------------------------------------------
        public IParameterProperties GetClass(int index)
        {
            // Holds the ClassName and DifferentialPairClassName parameters under their display
            // names.
            return classes.Value[index];
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetClassesCount
        // ------------------------------------------------------------------------
        public int GetClassesCount()
        {
            return classes.Value.Count;
        }
        
        // ------------------------------------------------------------------------
        //   Summary:
        //      GetNetColor
        // ------------------------------------------------------------------------
        public virtual uint GetNetColor()
        {
            // Only the net's line on the occurrence's schematic file is considered.
            var filePath = objectOccurrence.Value.GetSchematicFilePath();
            // The colour is the underline colour that the owning document draws for that line's
            // graphical object; it is 0 when no line matches or the owner is not an
            // IGraphicalObject.
            return baseNet.GetLines()
                .FirstOrDefault(line => line.Connection.GetSchematicFilePath().Equals(filePath, StringComparison.OrdinalIgnoreCase))?
                .Connection?.SchData?.GetOwner() is SCHInterfaces.IGraphicalObject graphicalObject ?
                graphicalObject.GetOwnerDocumentExt().Get_UnderlineColorForDrawing(graphicalObject) : 0;
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      SetNetColor
        // ------------------------------------------------------------------------
        public virtual void SetNetColor(uint netColorIndex)
        {
            // Colours are not stored here; each setter only forwards a command text to the
            // schematic server.
            LaunchNetColorsCommand($"NetColorIndex={netColorIndex}");
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      SetCustomNetColor
        // ------------------------------------------------------------------------
        public virtual void SetCustomNetColor(uint customNetColor)
        {
            LaunchNetColorsCommand($"CustomNetColor={customNetColor}");
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      ClearNetColor
        // ------------------------------------------------------------------------
        public virtual void ClearNetColor()
        {
            // Clearing goes through the same path, so it also does nothing when no connection link
            // is found.
            LaunchNetColorsCommand("NetColor=Clear");
        }

        // ------------------------------------------------------------------------
        //   Summary:
        //      GetParameterSet
        // ------------------------------------------------------------------------
        public object GetParameterSet()
        {
            // Found on the first call from the net's directive objects and then reused, including
            // a null result.
            return parameterSet.Value;
        }

        // The constraint members of the host's newer net properties: the compiled schematic nets
        // of this version hold no constraints, so the lists are empty and edits are refused.
        object INetProperties.GetConstraintRule(int index) => null;
        /// <summary>
        /// As explicit implementations, these members are reachable only through an INetProperties
        /// reference, not on NetPropertiesAdapter itself.
        /// </summary>
        int INetProperties.GetConstraintRulesCount() => 0;
        object INetProperties.GetConstraintNetClass(int index) => null;
        int INetProperties.GetConstraintNetClassesCount() => 0;
        object INetProperties.GetConstraintDiffPair(int index) => null;
        int INetProperties.GetConstraintDiffPairsCount() => 0;
        object INetProperties.GetConstraintDiffPairClass(int index) => null;
        int INetProperties.GetConstraintDiffPairClassesCount() => 0;
        object INetProperties.GetConstraintCleranceMatrixRule(int index) => null;
        int INetProperties.GetConstraintCleranceMatrixRulesCount() => 0;
        object INetProperties.AddOrUpdateConstraintRule(string uniqueId, int kind, string name, string description, string attributes) => null;
        bool INetProperties.RemoveConstraintRule(object schConstraint) => false;
        bool INetProperties.GetConstraintObjectVisibility(object schConstraint) => false;
        void INetProperties.SetConstraintObjectVisibility(object schConstraint, bool isVisible) { }
        bool INetProperties.SetConstraintObjectName(object schConstraintObject, string newName) => false;
        bool INetProperties.IsConstraintObjectNameValid(string name) => false;

        private readonly ObjectInfo objectOccurrence;
        /// <summary>
        /// Used for document lookup in the project, for the differential pair and for the project's
        /// schematics.
        /// </summary>
        private readonly DocumentBaseAdapter ownerDocument;
        /// <summary>
        /// Source of the parameters, directive objects, lines and signal read above.
        /// </summary>
        private readonly NetAdapter baseNet;
        
        private readonly Lazy<IReadOnlyList<ParameterPropertiesAdapter>> parameters;
        private readonly Lazy<IReadOnlyList<ParameterPropertiesAdapter>> rules;
        private readonly Lazy<IReadOnlyList<ParameterPropertiesAdapter>> classes;
        private readonly Lazy<SCHInterfaces.IParameterSet> parameterSet;
        /// <summary>
        /// Null until the first GetLocalName or GetDifferentialPairName call fills them.
        /// </summary>
        private string localName;
        private string differentialPairName;
    }
}
