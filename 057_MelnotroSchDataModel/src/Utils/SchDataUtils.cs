using System;
using System.Collections.Generic;
using System.Linq;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel
{
	/// <summary>
	/// Helpers of the data model: object handles, new unique ids and the record code each object
	/// kind is stored under.
	/// </summary>
	public static class SchDataUtils
	{
		/// <summary>
		/// Separates the sheet part from the object part of a handle.
		/// </summary>
		private const char HandleSeparator = '\\';

		/// <summary>
		/// The record code of each object kind, as FileFormatUtils reads them. Where several codes
		/// create the same kind, the first is the one written.
		/// </summary>
		private static readonly Dictionary<TObjectId, int> BinaryCodes = new Dictionary<TObjectId, int>
		{
			{ TObjectId.eComponent, 1 }, { TObjectId.ePin, 2 }, { TObjectId.eSymbol, 3 }, { TObjectId.eLabel, 4 },
			{ TObjectId.eBezier, 5 }, { TObjectId.ePolyline, 6 }, { TObjectId.ePolygon, 7 }, { TObjectId.eEllipse, 8 },
			{ TObjectId.ePie, 9 }, { TObjectId.eRoundRectangle, 10 }, { TObjectId.eEllipticalArc, 11 }, { TObjectId.eArc, 12 },
			{ TObjectId.eLine, 13 }, { TObjectId.eRectangle, 14 }, { TObjectId.eSheetSymbol, 15 }, { TObjectId.eSheetEntry, 16 },
			{ TObjectId.ePower, 17 }, { TObjectId.ePort, 18 }, { TObjectId.eNoERC, 22 }, { TObjectId.eErrorMarker, 23 },
			{ TObjectId.eNetLabel, 25 }, { TObjectId.eBus, 26 }, { TObjectId.eWire, 27 }, { TObjectId.eTextFrame, 28 },
			{ TObjectId.eJunction, 29 }, { TObjectId.eImage, 30 }, { TObjectId.eSheetName, 32 }, { TObjectId.eSheetFileName, 33 },
			{ TObjectId.eDesignator, 34 }, { TObjectId.eBusEntry, 37 }, { TObjectId.eTemplate, 39 }, { TObjectId.eParameter, 41 },
			{ TObjectId.eParameterSet, 43 }, { TObjectId.eImplementationList, 44 }, { TObjectId.eImplementation, 45 },
			{ TObjectId.eImplementationMap, 46 }, { TObjectId.eMapDefiner, 47 }, { TObjectId.eParameterList, 48 },
			{ TObjectId.eHarnessComponent, 106 }, { TObjectId.eHarnessWire, 107 }, { TObjectId.eSplice, 108 },
			{ TObjectId.eHarnessLayoutLabel, 109 }, { TObjectId.eHarnessLayoutConnectionPoint, 110 }, { TObjectId.eHarnessBundle, 111 },
			{ TObjectId.eHarnessLogicalSignal, 112 }, { TObjectId.eHarnessPin, 113 },
			{ TObjectId.eNote, 209 }, { TObjectId.eProbe, 210 }, { TObjectId.eCompileMask, 211 }, { TObjectId.eHarnessConnector, 215 },
			{ TObjectId.eHarnessEntry, 216 }, { TObjectId.eHarnessConnectorType, 217 }, { TObjectId.eSignalHarness, 218 },
			{ TObjectId.eDeviceSheetSymbol, 220 }, { TObjectId.eBlanket, 225 }, { TObjectId.eHyperlink, 226 },
			{ TObjectId.eRichTextDocument, 240 }, { TObjectId.eRTFLink, 241 }, { TObjectId.eSheet, 31 },
			{ TObjectId.eHarnessWiringDiagram, 104 }, { TObjectId.eHarnessLayoutDrawing, 105 }
		};

		private static readonly Dictionary<int, TObjectId> ObjectIds = BinaryCodes.ToDictionary(pair => pair.Value, pair => pair.Key);

		/// <summary>
		/// The record code of the object's kind; -1 for a kind that is not stored.
		/// </summary>
		/// <summary>
		/// The style's name, as files store it.
		/// </summary>
		public static string BusTextStyleToString(TBusTextStyle style) => style.ToString();

		/// <summary>
		/// The style a stored name stands for; an empty or unknown name gives the fallback.
		/// </summary>
		public static TBusTextStyle StringToBusTextStyle(string text, TBusTextStyle fallback) =>
			System.Enum.TryParse(text, true, out TBusTextStyle style) && System.Enum.IsDefined(typeof(TBusTextStyle), style) ? style : fallback;

		/// <summary>
		/// The name of part 1, 2, ... of a multi-part component: letters A to Z, then AA, AB, ... for
		/// the dot naming method (0), the number itself for the others.
		/// </summary>
		public static string BuildPartName(int partNumber, int multiPartNamingMethod)
		{
			if (multiPartNamingMethod != (int)TMultiPartNamingMethod.eMPNameDot || partNumber < 1)
			{
				return partNumber.ToString();
			}
			string name = string.Empty;
			for (int number = partNumber; number > 0; number = (number - 1) / 26)
			{
				name = (char)('A' + (number - 1) % 26) + name;
			}
			return name;
		}

		/// <summary>
		/// The unit system of the document's display unit; without a document, the preferred one.
		/// </summary>
		public static TUnitSystem GetUnitSystem(Melnotro.Sch.Interfaces.Objects.ISchDataDocument document)
		{
			return document != null ? Melnotro.Sch.DataModel.Utils.RtSchematicExt.ToUnitSystem(document.GetDisplayUnit()) : Melnotro.Sch.DataModel.Preferences.SchDataPreferences.Instance.GetDefaultUnitSystem();
		}

		public static int GetBinaryCodeForObject(ISchDataObject dataObject)
		{
			return GetBinaryCodeForObjectId(dataObject.GetObjectID());
		}

		public static int GetBinaryCodeForObjectId(TObjectId objectId)
		{
			return BinaryCodes.TryGetValue(objectId, out var code) ? code : -1;
		}

		/// <summary>
		/// The object kind stored under a record code; code 42 is a component too.
		/// </summary>
		public static TObjectId GetObjectIdForBinaryCode(int code)
		{
			if (code == 42)
			{
				code = 1;
			}
			return ObjectIds.TryGetValue(code, out var objectId) ? objectId : TObjectId.eInvalid;
		}

		/// <summary>
		/// A new unique id in the eight-capital-letter form of stored files.
		/// </summary>
		public static string GenerateNewUniqueId()
		{
			char[] letters = new char[8];
			byte[] bytes = Guid.NewGuid().ToByteArray();
			for (int i = 0; i < letters.Length; i++)
			{
				letters[i] = (char)('A' + bytes[i] % 26);
			}
			return new string(letters);
		}

		/// <summary>
		/// The handle of an object on a sheet: the sheet part, then the object's id.
		/// </summary>
		public static string EncodeHandle(string sheetPart, string objectPart)
		{
			return sheetPart + HandleSeparator + objectPart;
		}

		/// <summary>
		/// A handle made by EncodeHandle names its object across documents; a plain unique id
		/// does not.
		/// </summary>
		public static bool IsGlobalHandle(string id)
		{
			return DecodeHandle(id, out _, out _);
		}

		/// <summary>
		/// Splits a handle made by EncodeHandle; false when it has no sheet part or no object part.
		/// </summary>
		public static bool DecodeHandle(string handle, out string sheetPart, out string objectPart)
		{
			sheetPart = string.Empty;
			objectPart = string.Empty;
			int index = handle?.LastIndexOf(HandleSeparator) ?? -1;
			if (index <= 0 || index == handle.Length - 1)
			{
				return false;
			}
			sheetPart = handle.Substring(0, index);
			objectPart = handle.Substring(index + 1);
			return true;
		}

		/// <summary>
		/// Splits an internal coordinate into the whole units of the older format, 100000 internal
		/// units (10 mil) each, and the fraction that format can't hold; e.g. 250000 gives 2 and
		/// 50000.
		/// </summary>
		public static void GetWholeAndFractionalPart_DXP2004SP2_To_DXP2004SP1(int value, out int wholePart, out int fractionalPart)
		{
			wholePart = value / 100000;
			fractionalPart = value % 100000;
		}

		/// <summary>
		/// The first parameter held at any depth, children before their own children, whose text is
		/// this one, compared ignoring case; null when there is none.
		/// </summary>
		public static Objects.SchDataParameter FindFirstParameterByText(ISchDataObject container, string text)
		{
			if (!(container is Objects.SchDataContainer dataContainer))
			{
				return null;
			}
			for (int i = 0; i < dataContainer.Count(); i++)
			{
				if (dataContainer.GetAt(i) is Objects.SchDataParameter parameter && string.Equals(parameter.GetText(), text, StringComparison.OrdinalIgnoreCase))
				{
					return parameter;
				}
			}
			for (int i = 0; i < dataContainer.Count(); i++)
			{
				Objects.SchDataParameter found = FindFirstParameterByText(dataContainer.GetAt(i), text);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
