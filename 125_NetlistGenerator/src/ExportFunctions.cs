/*
 * Static entry points that build netlist text for a document found by path, or for the focused
 * document when the path resolves to nothing, and that expand parameters inside a template string.
 * The list of components whose models were not found is kept in static state, so
 * GetComponentsWithUnfoundModels reports on whichever GenerateNetlist call ran last.
 */
using System.Collections.Generic;
using DXP;
using EDP;
using NetlistGenerator.Generators;

namespace NetlistGenerator
{
    public static class ExportFunctions
    {
        private static List<IComponent> componentsWithUnfoundModels = new List<IComponent>();

        public static string GenerateNetlist(string documentPath, string parameters)
        {
            IDocument document = IDXPWorkSpaceHelper.DM_GetDocumentFromPath(GlobalVars.DXPWorkSpace, documentPath)
                as IDocument;
            if (document == null)
            {
                document = IDXPWorkSpaceHelper.DM_FocusedDocument(GlobalVars.DXPWorkSpace) as IDocument;
            }
            if (document == null)
            {
                return string.Empty;
            }

            var netlistGenerator = new NetlistGenerator.Generators.NetlistGenerator
            {
                Document = document,
                Parameters = parameters
            };
            var text = netlistGenerator.GeteratedText;
            // This is stored before Success is checked, so the list is updated even when the run
            // fails and empty text is returned.
            componentsWithUnfoundModels = netlistGenerator.ComponentsWithUnfoundModels;

            if (!netlistGenerator.Success)
            {
                return string.Empty;
            }

            return text;
        }

        public static List<object> GetComponentsWithUnfoundModels()
        {
            // ConvertAll builds a new list with each component boxed as object, not the stored
            // list itself.
            return componentsWithUnfoundModels.ConvertAll(x => (object)x);
        }

        public static string ReplaceTemplateParameters(string template, Dictionary<string, string> parameterDictionary)
        {
            ElementsGenerator.Parameters parameters = new ElementsGenerator.Parameters();
            List<ModelsGenerator.Model> models;
            List<IComponent> components;
            foreach (var pair in parameterDictionary)
            {
                parameters.Add(pair.Key, pair.Value);
            }

            // Only the replacement routine is used here, so the constructor gets nulls and an
            // empty string, and its models and components outputs are thrown away.
            ElementsGenerator elementsGenerator = new ElementsGenerator(null, null, string.Empty, false, out models, out components, null);
            elementsGenerator.ReplaceElementParameters(ref template, parameters);

            return template;
        }
    }
}
