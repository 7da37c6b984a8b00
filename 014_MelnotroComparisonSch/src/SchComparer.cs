/*
 * Compares two schematic documents, or one document against nothing, and records the result as
 * document changes. The constructor wraps the environment to reach the schematic server and builds
 * a font manager. It then fills a converter table keyed by value type and a comparer table indexed
 * by schematic object id. Compare opens the documents, fetches their schematic models, picks the
 * unit and passes the pair to the comparer for their object kind. Per-object comparers receive
 * this instance, which exposes GetObjectComparer, GetConverter, FontManager and FontComparer.
 */
using System;
using System.Collections.Generic;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.Sch.Comparer;
using Melnotro.Comparison.Sch.Context;
using Melnotro.Comparison.Sch.Converters;

namespace Melnotro.Comparison.Sch
{
	internal class SchComparer : IDocumentComparer, IValueConvertersProvider
	{
		private readonly SchEnvironment environment;
		private readonly IComparisonParameters parameters;

		/// <summary>
		/// One slot per TObjectId name, indexed by the enum value cast to int. That indexing works
		/// only while the enum values run from 0 up without gaps. Unregistered kinds stay null.
		/// </summary>
		private readonly IObjectComparer[] objectComparers = new IObjectComparer[Enum.GetNames(typeof(Rt_Schematic.TObjectId)).Length];
		/// <summary>
		/// Each value is the IValueConverter&lt;T&gt; for the key type T, stored as object so
		/// converters of different types can share one dictionary.
		/// </summary>
		private readonly Dictionary<Type, object> valueConverters = new Dictionary<Type, object>();

		public SchComparer(Contracts.Environment environment, IComparisonParameters parameters)
		{
			// Wrapping the environment fetches the SCH server, so the constructor throws when that
			// server is unavailable.
			this.environment = new SchEnvironment(environment);
			this.parameters = parameters;

			// FontManager is set before RegisterComparers runs, so it already exists when the
			// comparers are built with this instance.
			FontManager = new FontManagement.FontManager(this.environment.SchServer.GetState_FontManager());

			RegisterConverters();
			RegisterComparers();
		}

		private RT_ClientServerInterface.IClient Client
		{
			get { return environment.Client; }
		}

		public FontManagement.FontManager FontManager { get; }

		/// <summary>
		/// Font is not a TObjectId, so its comparer is kept here instead of in the comparer table.
		/// </summary>
		public FontComparer FontComparer { get; private set; }

		public RT_LoggerInterfaces.ILogger Logger
		{
			get { return environment.Logger; }
		}

		private void RegisterConverters()
		{
			RegisterConverter(new SchUnitConverter());
			RegisterConverter(new SchLocationConverter());
			RegisterConverter(new SchSizeConverter());
			RegisterConverter(new SchLineStyleConverter());
			RegisterConverter(new SchLineShapeConverter());
			RegisterConverter(new SchSheetStyleConverter());
			RegisterConverter(new SchSheetReferenceZoneStyleConverter());
			RegisterConverter(new SchSheetDocumentBorderStyleConverter());
			RegisterConverter(new SchSheetOrientationConverter());
			RegisterConverter(new SchRotationBy90Converter());
			RegisterConverter(new WsComponentKindConverter());
			RegisterConverter(new SchTextJustificationConverter());
			RegisterConverter(new SchTextHorzAnchorConverter());
			RegisterConverter(new SchTextVertAnchorConverter());
			RegisterConverter(new SchHorizontalAlignConverter());
			RegisterConverter(new SchParameterTypeConverter());
			RegisterConverter(new SchParameterSetStyleConverter());
			RegisterConverter(new SchPinElectricalConverter());
			RegisterConverter(new SchPinTextRotationAnchorConverter());
			RegisterConverter(new SchPinItemModeConverter());
			RegisterConverter(new SchPortArrowStyleConverter());
			RegisterConverter(new SchPortIOConverter());
			RegisterConverter(new SchPowerObjectStyleConverter());
			RegisterConverter(new SchBusTextStyleConverter());
			RegisterConverter(new SchIeeeSymbolConverter());
			RegisterConverter(new SchCrossSheetConnectorStyleConverter());
			RegisterConverter(new SchNoERCSymbolConverter());
			RegisterConverter(new SchSheetSymbolTypeConverter());
			RegisterConverter(new SchArrowKindConverter());
		}

		private void RegisterConverter<TValue>(IValueConverter<TValue> converter)
		{
			// Dictionary.Add throws on a duplicate key, so each converter registered must handle a
			// different value type.
			valueConverters.Add(typeof(TValue), converter);
		}

		public IValueConverter<TValue> GetConverter<TValue>()
		{
			object objValueConverter;
			// Returns null when no converter is registered for TValue. The cast is valid because
			// RegisterConverter stores only an IValueConverter<TValue> under typeof(TValue).
			if (!valueConverters.TryGetValue(typeof(TValue), out objValueConverter))
				return null;
			return (IValueConverter<TValue>)objValueConverter;
		}

		private void RegisterComparer(Rt_Schematic.TObjectId objectId, IObjectComparer comparer)
		{
			// Registering the same object id again replaces the earlier comparer.
			objectComparers[(int)objectId] = comparer;
		}

		private void RegisterComparers()
		{
			FontComparer = new FontComparer(this);

			RegisterComparer(Rt_Schematic.TObjectId.eSheet, new SchSheetComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchComponent, new SchComponentComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchLabel, new SchLabelComparer<Rt_Schematic.ISch_Label>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchHyperlink, new SchHyperlinkComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchParameter, new SchParameterComparer<Rt_Schematic.ISch_Parameter>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchRectangle, new SchRectangleComparer<Rt_Schematic.ISch_Rectangle>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchPolygon, new SchPolygonComparer<Rt_Schematic.ISch_Polygon>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchWire, new SchWireComparer<Rt_Schematic.ISch_Wire>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchArc, new SchArcComparer<Rt_Schematic.ISch_Arc>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchLine, new SchLineComparer<Rt_Schematic.ISch_Line>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchNetLabel, new SchNetLabelComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchPolyline, new SchPolylineComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchRoundRectangle, new SchRoundRectangleComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchPowerObject, new SchPowerObjectComparer<Rt_Schematic.ISch_PowerObject>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchPin, new SchPinComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchBezier, new SchBezierComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchBlanket, new SchBlanketComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchCompileMask, new SchCompileMaskComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchDesignator, new SchDesignatorComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchBus, new SchBusComparer<Rt_Schematic.ISch_Bus>(this));
			// Signal harness objects use the same bus comparer type as buses.
			RegisterComparer(Rt_Schematic.TObjectId.eSchSignalHarness, new SchBusComparer<Rt_Schematic.ISch_Bus>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchBusEntry, new SchBusEntryComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchHarnessConnectorType, new SchHarnessConnectorTypeComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchParameterSet, new SchParameterSetComparer<Rt_Schematic.ISch_ParameterSet>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchProbe, new SchProbeComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchSheetFileName, new SchSheetFileNameComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchSheetName, new SchSheetNameComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchPort, new SchPortComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchJunction, new SchJunctionComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchImage, new SchImageComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchEllipticalArc, new SchEllipticalArcComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchCrossSheetConnector, new SchCrossSheetConnectorComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchPie, new SchPieComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchLib, new SchLibComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchTextFrame, new SchTextFrameComparer<Rt_Schematic.ISch_TextFrame>(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchNote, new SchNoteComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchEllipse, new SchEllipseComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchSymbol, new SchSymbolComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchHarnessConnector, new SchHarnessConnectorComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchHarnessEntry, new SchHarnessEntryComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchNoERC, new SchNoERCComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchSheetSymbol, new SchSheetSymbolComparer(this));
			RegisterComparer(Rt_Schematic.TObjectId.eSchSheetEntry, new SchSheetEntryComparer(this));
		}

		public IObjectComparer GetObjectComparer(Rt_Schematic.TObjectId objectId)
		{
			var objectComparer = objectComparers[(int)objectId];
			// A missing comparer is logged as a warning and null is returned, so callers must
			// handle null.
			if (objectComparer == null)
				environment.LogWarn($"Comparator not registered: {objectId}");
			return objectComparer;
		}

		public IObjectComparer GetObjectComparer(Rt_Schematic.ISch_BasicContainer obj)
		{
			return GetObjectComparer(obj.GetState_ObjectId());
		}

		public ObjectDifference Compare(Rt_Schematic.ISch_BasicContainer obj1, Rt_Schematic.ISch_BasicContainer obj2, IComparisonContext context)
		{
			// The comparer is chosen from the first object when it exists, otherwise from the
			// second, so a one-sided pair (added or removed) still finds its comparer. At least
			// one object must be non-null. The result is null when no comparer is registered for
			// that kind.
			return GetObjectComparer(obj1 ?? obj2)?.Compare(obj1, obj2, context);
		}

		private RT_ClientServerInterface.IServerDocument OpenNewSchServerDocument(RT_Workspace.IDocument document)
		{
			// A null document gives null, which lets one side of the comparison be absent.
			return document != null ? Helper.OpenNewSchDocument(Client, document.DM_FullPath()) : null;
		}

		private Rt_Schematic.ISch_Document GetSchDocument(RT_Workspace.IDocument document)
		{
			return document != null ? Helper.GetSchDocument(environment.SchServer, document.DM_FullPath()) : null;
		}

		public IDocumentChanges Compare(RT_Workspace.IDocument document1, RT_Workspace.IDocument document2)
		{
			// At least one document must be specified
			if (document1 == null && document2 == null)
				throw new ArgumentNullException("At least one document must be assigned");

			// The document kind comes from the second document when there is one, otherwise from
			// the first. The path and id of a missing side are recorded as null.
			var document = document2 ?? document1;

			var documentChanges = new DocumentChanges(document1?.DM_FullPath(), document2?.DM_FullPath(), document.DM_DocumentKind(), document1?.DM_DocumentID(),
				document2?.DM_DocumentID());
			var serverDocument1 = OpenNewSchServerDocument(document1);
			var serverDocument2 = OpenNewSchServerDocument(document2);
			try
			{
				// The schematic models are looked up by path only after the documents have been
				// opened above.
				var schDocument1 = GetSchDocument(document1);
				var schDocument2 = GetSchDocument(document2);

				// The unit is taken from the second document's model when there is one, otherwise
				// from the first.
				var schComparisonContext = new SchDocumentComparisonContext
				{
					Unit = (schDocument2 ?? schDocument1).GetState_Unit()
				};

				var difference = Compare(schDocument1, schDocument2, schComparisonContext);

				documentChanges.SetDifferences(difference);
			}
			finally
			{
				// Both server documents are closed in the finally block, so they are closed even
				// when fetching or comparing throws.
				DxpHelper.CloseDocument(Client, ref serverDocument1);
				DxpHelper.CloseDocument(Client, ref serverDocument2);
			}
			return documentChanges;
		}
	}
}
