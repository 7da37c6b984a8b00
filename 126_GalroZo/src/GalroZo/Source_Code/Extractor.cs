/*
 * Drives the commands that send the focused design to SelsaRix: part number generation, locating
 * the item in the dashboard, BOM import and catalog creation. Each command reads a fresh
 * configuration from ConfigurationStore and builds its own serializer context and importer. The
 * importers call back into the iterator handlers here, which look up the current project or
 * document only when enumerated. Import also counts parts skipped by the assembly entity in
 * skippedParts, and the importer's message callbacks read that count afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EDP;

using SelsaRix.ConfigurationStore;
using SelsaRix.ConfigurationStore.Enums;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.Dashboard;
using SelsaRix.Importer;
using SelsaRix.Importer.GeneratePartNumber;
using SelsaRix.GarmeTia.Models.SelsaRixDocument;
using SelsaRix.Serializer;
using SelsaRix.Serializer.Model;
using SelsaRix.UI;

using GalroZo.Source_Code.GeneratePartNumber;
using GalroZo.Source_Code.Models;
using GalroZo.UI;
using GalroZo.Source_Code.InfoReader;
using GalroZo.Properties;
using SelsaRix.InternalLogger;

namespace GalroZo.Source_Code
{
	class Extractor
	{
		/// <summary>
		/// Runs once, before the first use of Extractor, so the service update check happens before
		/// any command executes.
		/// </summary>
		static Extractor()
		{
			BoMService.Init();
		}

		public static bool propRetrieval = false;
		/// <summary>
		/// Incremented by the skip action that OnBOMCreateHandlerDocument hands to each assembly
		/// entity, and read by the custom message callbacks in Import.
		/// </summary>
		private int skippedParts = 0;

		public void GeneratePartNumber()
		{
			var cfgStore = LoadConfiguration();
			var cfg = cfgStore.Configuration;

			IProject document = DataManager.GetCurrentProject();


            var infoReader = new DocumentInfoReader(DataManager.GetCurrentDocument(), document);
			var propertyWriter = new PropertyWriter();
			// The empty lambda means parts skipped during part number generation are not counted.
			ICADEntity entity = new MelnotroAssemblyEntity(cfg, () => { }, infoReader);

			// ExportEmptyItemToCatalog is passed as the callback the generator uses to push a new
			// part number into a catalog.
			var pnGenerator = new PnGenerator(cfg, propertyWriter, ExportEmptyItemToCatalog);
			pnGenerator.GeneratePartNumber(entity, new List<string> { EnumHelper.GetDisplayName(PartNumberStorage.MELNOTRO_CATALOG) }, false);
		}

		/// <summary>
		/// Returns false both when the import reports failure and when any exception is thrown; the
		/// exception is only logged.
		/// </summary>
		private bool ExportEmptyItemToCatalog(string partNumber, ICADEntity entity, string catalogId)
		{
			Log.Debug("Extractor.ExportEmptyItemToCatalog. Start export the entity to catalog");
			try
			{
				var cfgStore = LoadConfiguration();
				// Works on a Clone of the loaded configuration so that setting the catalog type
				// and catalog id here is applied to that copy.
				var cfg = (ConfigurationModel) cfgStore.Configuration.Clone();
                cfg.BOMtype = EBOMType.CATALOG;

                var serializerContext = new MelnotroSerializerContext();
				// The entity source ignores the importer and yields exactly one EmptyCADEntity
				// carrying the given part number.
				var importer = new Importer(cfg, serializerContext, _ => new List<ICADEntity> { new EmptyCADEntity(entity, partNumber) });
				importer.Configuration.SelsaRixCatalog.Value = catalogId;
				return importer.Import();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Extractor.ExportEmptyItemToCatalog. Error occured");
				return false;
			}
		}

		/// <summary>
		/// GetConfiguration's return value is not used here; callers read the loaded model through
		/// the store's Configuration property.
		/// </summary>
		public static ConfigurationStore<ConfigurationModelMelnotro> LoadConfiguration()
		{
			var cfgStore = new ConfigurationStore<ConfigurationModelMelnotro>();
			cfgStore.GetConfiguration();
			return cfgStore;
		}

		/// <summary>
		/// Compiles the project only when it reports that it needs it, then appends every extracted
		/// name to the caller's collection, including library reference and designators.
		/// </summary>
		public static void ExtractProperties(ICollection<string> properties)
		{
			IProject projectDocument = DataManager.GetCurrentProject();
			if (projectDocument.DM_NeedsCompile())
				projectDocument.DM_Compile();
			var extractedProperties = new PropertiesExtractor().GetProperties(projectDocument, true, true);
			foreach (var property in extractedProperties)
			{
				properties.Add(property);
			}
		}

		public void LocateInSelsaRix()
		{
			uint hwnd = DataManager.GetMainWindowHandle();
			ConfigurationStore<ConfigurationModelMelnotro> configurationStore = new ConfigurationStore<ConfigurationModelMelnotro>();
			var cfg = configurationStore.GetConfiguration();
			try
			{
				var uiDashboard = new UIDashboard(hwnd, Resources.SourceProductName, cfg);

				var myDocument = new GalroZo.Source_Code.Models.MelnotroDocumentEntity(DataManager.GetCurrentDocument());
				string sourceId = new MelnotroSerializerContext().GetSourceID(myDocument);

				var project = DataManager.GetCurrentProject();
				// Two source ids are offered, one for the focused document and one for the
				// project, so the user can open an item created from either.
				string sourceIdProject = new MelnotroSerializerContext().GetSourceID(project.DM_ProjectFileName(), project.DM_ProjectFullPath());

				SelsaRixDocument itemToOpen = uiDashboard.SelectBomOrCatalog(new string[] {sourceId, sourceIdProject}, "", "Select BOM or Catalog to be opened:");
				uiDashboard.NavigateToSelsaRix(itemToOpen);
			}
			catch (Exception ex)
			{
				// Any failure, including a cancelled or empty selection that makes navigation
				// throw, ends the command with a warning in the log.
				Log.Warn("Extractor. LocateInSelsaRix(). Message: {0}",ex.Message);
			}
		}

        public void Import()
        {
            var configurationStore = new ConfigurationStore<ConfigurationModelMelnotro>();
            var cfg = configurationStore.GetConfiguration();
            cfg.BOMtype = EBOMType.BOM;

            uint hwnd = DataManager.GetMainWindowHandle();
            var context = new MelnotroSerializerContext();
            UIImporter bomImporter = new UIImporter(hwnd, cfg, context, OnBOMCreateHandlerDocument);

            // The custom message is shown only when no default part number stands in and at least
            // one part was skipped, for example "3 components skipped because PartNumber was
            // blank".
            bomImporter.OnShouldProvideCustomMessage += () => (!cfg.DefaultPartNumberIsUsed && skippedParts > 0);
            bomImporter.OnCustomMessageProvider += () => $"\n{skippedParts} components skipped because {cfg.PartNumberProperty} was blank";

            string bomPartNumber = GetBomPartNumber();
			int partCount = bomImporter.GetBOMDocumentsCountByPartNumber(bomPartNumber);

			// Passing "{0}" as argument 0 keeps that placeholder in the result; arguments 2 and 3
			// become "Updated" when parts already exist under the part number, else "Created", and
			// the part number itself.
			string sMessage = String.Format(Resources.msg_OneClickConfirmation, "{0}", EnumHelper.GetDisplayName(cfg.BOMtype), ((0 < partCount) ? "Updated" : "Created"), bomPartNumber);

            var properties = new PropertiesExtractor().GetProperties(DataManager.GetCurrentProject(), true, true);
            var importMessage = new BomExportMessage(configurationStore, properties, sMessage);
            // A null dialog result is treated as cancel.
            bool dlgResult = importMessage.ShowDialog() ?? false;
            if (dlgResult)
            {
                // Templates are rebuilt from the current project only after confirmation and
                // before the import runs.
                InitTemplates(cfg);
                bomImporter.Import();
            }
        }

		public void CreateCatalog()
		{
            ConfigurationModel cfg = (ConfigurationModel) new ConfigurationStore<ConfigurationModelMelnotro>().GetConfiguration().Clone();
            cfg.BOMtype = EBOMType.CATALOG;
            // Clearing the catalog id leaves the target catalog unset for the new catalog import.
            cfg.SelsaRixCatalog.Value = null;
			uint hwnd = DataManager.GetMainWindowHandle();
			var context = new MelnotroSerializerContext();
			UIImporter catalogImporter = new UIImporter(hwnd, cfg, context, this.CatalogCreationHandler);
			string message = $"Attention. You are about to create/update a Catalog from {DataManager.GetCurrentDocumentName()}";

			// Returns without importing when the user picks Cancel.
			if (!UIHelper.ShowYesNoDialog(hwnd,message,"[SelsaRix]: Create catalog from current document", "Continue", "Cancel", "Continue", null, true))
				return;

			List<string> properties = ExtractProperties().ToList();

			BOMTemplate template = new BOMTemplate("Melnotro");
			// One template serves both catalog and BOM here, so both names point to "Melnotro".
			properties.ForEach(p => template.Value.Add(p));
			cfg.Templates = new List<BOMTemplate> { template };
			cfg.CatalogTemplate = "Melnotro";
			cfg.BomTemplate = "Melnotro";

			catalogImporter.Import();
		}

		/// <summary>
		/// Compiles the focused document on every call and gathers parameter names from all its
		/// components; the HashSet keeps each name once, however many components carry it.
		/// </summary>
		IEnumerable<string> ExtractProperties()
		{
			var properties = new HashSet<string>();

			IDocument currentDocument = DataManager.GetCurrentDocument();
			currentDocument.DM_Compile();
			int componentCount = currentDocument.DM_ComponentCount();
			for (int component = 0; component < componentCount; ++component)
			{
				IComponent c = currentDocument.DM_Components(component);
				string logicalDesignator = c.DM_LibraryReference();

				int paramCount = c.DM_ParameterCount();
				for (int param = 0; param < paramCount; ++param)
				{
					IParameter p = c.DM_Parameters(param);
					string name = p.DM_Name();
					string value = p.DM_Value();
					string kind = p.DM_ObjectKindString();

					properties.Add(name);
					Log.Debug($"{logicalDesignator} {component}.{param}\t'{name}'\t:\t'{value}'\t({kind})");
				}
			}

			return properties;
		}

		/// <summary>
		/// Being an iterator, the focused document is looked up only when the importer enumerates
		/// the result, not when the handler is passed in.
		/// </summary>
		IEnumerable<ICADEntity> CatalogCreationHandler(Importer importer)
		{
			IDocument document = DataManager.GetCurrentDocument();
			yield return new MelnotroDocumentEntity(document);
		}

		IEnumerable<ICADEntity> OnBOMCreateHandlerDocument(Importer importer)
		{
			// Closes over this, so each skip reported by the entity raises the instance's
			// skippedParts.
			Action partSkipAction = () => { this.skippedParts++; };

			IProject project = DataManager.GetCurrentProject();
			if (project.DM_NeedsCompile())
				project.DM_Compile();

			IDocument document = DataManager.GetCurrentDocument();
			// With no focused document the kind is null, so the single-document reader below is
			// kept.
			string documentType = document?.DM_DocumentKind();

			IInfoReader infoReader = new DocumentInfoReader(document, project);

            // For board, library and engagement documents the whole project is read instead of the
            // single document.
            if (documentType == "PCB" || documentType == "SCHLIB" || documentType == "PCBLIB" || documentType == "Engagement")
                infoReader = new ProjectInfoReader(project);

            ConfigurationStore<ConfigurationModelMelnotro> configurationStore = new ConfigurationStore<ConfigurationModelMelnotro>();
			ConfigurationModelMelnotro cfg = configurationStore.GetConfiguration();

			var entity = new MelnotroAssemblyEntity(cfg, partSkipAction, infoReader);

			yield return entity;
		}

		/// <summary>
		/// For example, "Power.SchDoc" gives "Power.SchDoc-Parts", while a PCB document uses the
		/// project file name, such as "Main.PrjPcb-Parts"; with no focused document
		/// Path.GetFileName yields null and the result is "-Parts".
		/// </summary>
		string GetBomPartNumber()
		{
			IDocument document = DataManager.GetCurrentDocument();
			string documentName = DataManager.GetCurrentDocumentName();
			string documentKind = document?.DM_DocumentKind();
			if (documentKind == "PCB" || documentKind == "SCHLIB" || documentKind == "PCBLIB" || documentKind == "Engagement")
			{
				documentName = DataManager.GetCurrentProject().DM_ProjectFileName();
			}
			string fileName = Path.GetFileName(documentName);
			return string.Join("-", fileName, "Parts");
		}


		/// <summary>
		/// Splits the project's property names into two templates: names containing "Designator" go
		/// to "bomMelnotro" and all others to "Melnotro".
		/// </summary>
		void InitTemplates(ConfigurationModelMelnotro cfg)
		{
			ICollection<string> properties = new PropertiesExtractor().GetProperties(DataManager.GetCurrentProject(), cfg.IncludeLibRef);
			// Copied to a list first so the names can be removed from properties without changing
			// the collection being enumerated; for example, Comment, Designator, LogicalDesignator
			// and Value give catalog {Comment, Value} and BOM {Designator, LogicalDesignator}.
			List<string> designators = properties.Where(p => p.Contains("Designator")).ToList();
			foreach (string designator in designators)
			{
				properties.Remove(designator);
			}

			var catalogTemplate = new BOMTemplate("Melnotro");
			foreach (string p in properties)
			{
				catalogTemplate.Value.Add(p);
			}

			var bomTemplate = new BOMTemplate("bomMelnotro");
			foreach (string designator in designators)
			{
				bomTemplate.Value.Add(designator);
			}

			cfg.Templates = new List<BOMTemplate> { catalogTemplate, bomTemplate };
			cfg.CatalogTemplate = "Melnotro";
			cfg.BomTemplate = "bomMelnotro";
		}

		internal class SkippedParts
		{
			public int skippedPartsCount;
			public string propertyName;
		}
	}
}
