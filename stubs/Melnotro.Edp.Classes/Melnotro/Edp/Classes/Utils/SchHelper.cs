// Stand-in for the host's Melnotro.Edp.Classes.Utils.SchHelper: schematic object helpers of the host's class library.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melnotro.Edp.Interfaces.SchematicInterfaces;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Edp.Classes.Utils
{
    public static class SchHelper
    {
        private const string DesignReuseFeature = "System.DesignReuse2.0";

        /// <summary>The host's option that lets a component's parameter and link lists show a short list first; the stand-in always offers it.</summary>
        public static bool CanShowMoreOrLessParameters() => true;

        /// <summary>Reuse blocks are on where the host's internal option of the design reuse feature is set.</summary>
        public static bool IsReuseBlock()
        {
            var options = DXP.GlobalVars.Client?.GetInternalOptions();
            return options != null && options.OptionExists(DesignReuseFeature) && options.ReadBoolean(DesignReuseFeature);
        }

        /// <summary>The schematic server's data-model queries, where the SCH server offers them.</summary>
        public static ISchDataModelUtils GetSchDataModelUtils()
        {
            return DXP.GlobalVars.Client?.GetServerModuleByName("SCH") as ISchDataModelUtils;
        }

        /// <summary>The schematic server's dialogs (part 087 plays them for the host), where the SCH server offers them.</summary>
        public static SCHInterfaces.ISchematicDialogsFactory GetSchematicDialogsFactory()
        {
            return DXP.GlobalVars.Client?.GetServerModuleByName("SCH") as SCHInterfaces.ISchematicDialogsFactory;
        }

        /// <summary>The objects of the project a text can refer to, from its flattened document; null without one.</summary>
        public static Melnotro.Edp.Interfaces.SchematicInterfaces.ReferenceObjects.IReferenceObjectManager GetRefObjectManager(IProject project)
        {
            var manager = project?.DM_DocumentFlattened()?.DM_GetReferenceObjectManager();
            return manager == null ? null : new ReferenceObjectManager(manager);
        }

        /// <summary>The project of the workspace that holds the object's sheet.</summary>
        public static IProject GetProject(SCHInterfaces.IBasicContainer container)
        {
            var path = (container as ISch_BasicContainer)?.GetState_OwnerSchDocument()?.GetState_DocumentName();
            return string.IsNullOrEmpty(path) ? null : EDP.GlobalVars.EDPWorkspace?.DM_GetDocumentFromPath(path)?.DM_Project();
        }

        /// <summary>
        /// The parameters directly under a parametrized group; system parameters only where
        /// includeExceptionParameters is set.
        /// </summary>
        public static IEnumerable<ISch_Parameter> GetAllParameters(ISch_ParametrizedGroup parametrizedGroup, bool includeExceptionParameters = false)
        {
            if (parametrizedGroup == null)
            {
                yield break;
            }

            var iterator = parametrizedGroup.SchIterator_Create();
            try
            {
                var objectSet = new TObjectSet(TObjectId.eParameter);
                iterator.AddFilter_ObjectSet(ref objectSet);
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);
                for (var parameter = iterator.FirstSchObject() as ISch_Parameter; parameter != null; parameter = iterator.NextSchObject() as ISch_Parameter)
                {
                    if (includeExceptionParameters || !parameter.GetState_IsSystemParameter())
                    {
                        yield return parameter;
                    }
                }
            }
            finally
            {
                parametrizedGroup.SchIterator_Destroy(ref iterator);
            }
        }

        /// <summary>
        /// The rule held by a rule parameter, as a parameter list; the rule's text is handed back
        /// too. The stand-in keeps the rule text as it is stored, whatever the measurement system.
        /// </summary>
        public static DXP.ParameterList DecodeRuleParameters(ISch_Parameter parameter, System.Enum measurementSystem, out StringBuilder ruleParametersString)
        {
            ruleParametersString = new StringBuilder(parameter?.GetState_Text() ?? string.Empty);
            return new DXP.ParameterList(ruleParametersString.ToString());
        }

        /// <summary>
        /// The one-line text of a label's position: "(X, Y) rotation", "Auto" when the host places it,
        /// empty when the selection's values differ. The stand-in shows the coordinates in internal units.
        /// </summary>
        public static string PositionDisplayText(int x, int y, System.Enum rotation, bool autoposition, bool isDefined, System.Enum measurementSystem)
        {
            if (!isDefined)
            {
                return string.Empty;
            }

            return autoposition ? "Auto" : $"({x}, {y}) {rotation}";
        }

        /// <summary>
        /// The rule kinds of the Constraint Manager by the names a rule's text gives them
        /// ("RuleKind=Clearance", "RULEKIND=SignalStimulus"): the host's kind names without "eRule_".
        /// </summary>
        public static readonly Dictionary<string, RT_PCB.TRuleKind> StringToRuleKinds =
            System.Enum.GetValues(typeof(RT_PCB.TRuleKind)).Cast<RT_PCB.TRuleKind>()
                .ToDictionary(kind => kind.ToString().Substring("eRule_".Length), System.StringComparer.OrdinalIgnoreCase);

        /// <summary>The parameters of a decoded rule that the Constraint Manager takes apart from the rule's own text.</summary>
        public static readonly List<string> ConstraintManagerNonRequiredParametersNames = new List<string> { "UniqueId", "Name", "RuleKind", "Scope" };

        /// <summary>
        /// A new rule's parameters: its id, name and scope. The host's rule editor, where the user
        /// chooses the kind, doesn't run here, so the rule has no kind yet.
        /// </summary>
        public static DXP.ParameterList DecodeRuleParameters(string uniqueId, string name, string scope, System.Enum measurementSystem, out StringBuilder errors)
        {
            errors = new StringBuilder();
            var parameters = new DXP.ParameterList();
            parameters.AddParameter("UniqueId", uniqueId);
            parameters.AddParameter("Name", name);
            parameters.AddParameter("Scope", scope);
            return parameters;
        }

        /// <summary>
        /// A Constraint Manager rule's parameters: its id, name, kind and scope, then its own text.
        /// The stand-in keeps the values as they are stored, whatever the measurement system.
        /// </summary>
        public static DXP.ParameterList DecodeRuleParameters(RT_SchConstraintsManager.ISchConstraint constraint, System.Enum measurementSystem, out StringBuilder errors)
        {
            var parameters = DecodeRuleParameters(constraint?.GetUniqueId(), constraint?.GetName(), constraint?.GetDescription(), measurementSystem, out errors);
            if (constraint != null)
            {
                parameters.AddParameter("RuleKind", ((RT_PCB.TRuleKind)constraint.GetKind()).ToString().Replace("eRule_", string.Empty));
                parameters.SetParameters(constraint.GetAttributes());
            }

            return parameters;
        }

        /// <summary>The rule's id and scope, under which the Constraint Manager keeps and applies it.</summary>
        public static void UpdateRuleString(DXP.ParameterList parameters, out string uniqueId, out string scope)
        {
            uniqueId = parameters.FindParameter("UniqueId")?.Value ?? string.Empty;
            scope = parameters.FindParameter("Scope")?.Value ?? string.Empty;
        }

        /// <summary>The workspace's document of the object's sheet; null for an object on no saved sheet.</summary>
        public static IDocument GetServerDocument(ISch_BasicContainer container)
        {
            var path = container?.GetState_OwnerSchDocument()?.GetState_DocumentName();
            return string.IsNullOrEmpty(path) ? null : EDP.GlobalVars.EDPWorkspace?.DM_GetDocumentFromPath(path);
        }

        public static IProject GetDocumentProject(IDocument document) => document?.DM_Project();

        /// <summary>The document belongs to the workspace's free documents, which have no project of their own.</summary>
        public static bool IsFreeDocumentsProject(IDocument document)
        {
            var project = document?.DM_Project();
            return project != null && project == EDP.GlobalVars.EDPWorkspace?.DM_FreeDocumentsProject();
        }

        /// <summary>Stores the rule's parameter list back into its rule parameter.</summary>
        public static void UpdateRule(DXP.ParameterList parameters, ISch_Parameter parameter)
        {
            parameter?.SetState_Text(parameters.ToString());
        }
    }
}
