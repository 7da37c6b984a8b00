// Stand-in for the host's Melnotro.Edp.Classes.Utils.SchHelper: schematic object helpers of the host's class library.
using System.Collections.Generic;
using System.Text;
using Melnotro.Edp.Interfaces.SchematicInterfaces;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Edp.Classes.Utils
{
    public static class SchHelper
    {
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

        /// <summary>Stores the rule's parameter list back into its rule parameter.</summary>
        public static void UpdateRule(DXP.ParameterList parameters, ISch_Parameter parameter)
        {
            parameter?.SetState_Text(parameters.ToString());
        }
    }
}
