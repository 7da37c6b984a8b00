/*
 * Renders a document's recorded changes as an SVG file. Output opens the changed document, and the
 * base document too when a base path is given. It has SchDocumentPainter draw the differences,
 * saves the painted schematic as SVG in an Svg subfolder of the output path, and records that
 * file. The opened documents are held in fields between OpenDocuments and CloseDocuments and are
 * closed in a finally block.
 */
using System;
using System.IO;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.Sch.Drawing;

namespace Melnotro.Comparison.Sch
{
	internal class SvgOutputer : IDocumentChangesOutputer
	{
		private readonly SchEnvironment environment;
		private readonly IComparisonParameters parameters;

		private RT_ClientServerInterface.IServerDocument baseServerDocument;
		private RT_ClientServerInterface.IServerDocument serverDocument;

		public SvgOutputer(Contracts.Environment environment, IComparisonParameters parameters)
		{
			this.environment = new SchEnvironment(environment);
			this.parameters = parameters;
		}

		private RT_ClientServerInterface.IClient Client
		{
			get { return environment.Client; }
		}

		private void OpenDocuments(IDocumentChanges documentChanges)
		{
			serverDocument = Helper.OpenNewSchDocument(Client, documentChanges.DocumentPath);

			// The base document is opened only when its path is non-empty. Otherwise its field
			// stays as it was.
			if (!string.IsNullOrEmpty(documentChanges.BaseDocumentPath))
			{
				baseServerDocument = Helper.OpenNewSchDocument(Client, documentChanges.BaseDocumentPath);
			}
		}

		private void CloseDocuments()
		{
			DxpHelper.CloseDocument(Client, ref baseServerDocument);
			DxpHelper.CloseDocument(Client, ref serverDocument);
		}

		public OutputResults Output(OutputData data, OutputConfig config)
		{
			var outputResults = new OutputResults();

			OpenDocuments(data.DocumentChanges);
			try
			{
				var svgPainter = new SchDocumentPainter(data, environment);
				svgPainter.DrawDifferences(outputResults);

				// The Svg subfolder is created under the output path if it does not already exist.
				var svgDirectoryName = Path.Combine(config.OutputPath, "Svg");
				if (!Directory.Exists(svgDirectoryName))
					Directory.CreateDirectory(svgDirectoryName);

				// The painted current document is saved when the painter has one, otherwise the
				// base document is saved.
				var schDocument = svgPainter.SchDocument ?? svgPainter.BaseSchDocument;
				var documentName = schDocument?.GetState_DocumentName() ?? svgPainter.BaseSchDocument?.GetState_DocumentName();
				documentName = Path.GetFileName(documentName);
				// For example, prefix "Cmp" and document name "C:\x\Main.SchDoc" give
				// "Cmp.Main.SchDoc.svg" inside the Svg folder.
				var svgFileName = Path.Combine(svgDirectoryName, config.FilePrefix + "." + documentName + ".svg");
				environment.SchServer.SaveSchDocument(schDocument, svgFileName, FileFormatHelper.GetFileFormatDescription(FileFormat.Svg));
				outputResults.AddOutputFile(FileFormat.Svg, svgFileName);

			}
			finally
			{
				// Runs even when drawing or saving throws, so both opened documents are released.
				CloseDocuments();
			}

			return outputResults;
		}
	}
}
