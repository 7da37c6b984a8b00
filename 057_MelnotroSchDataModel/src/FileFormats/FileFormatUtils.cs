/*
 * Works out which kind of schematic, library or harness document a file holds by probing its
 * header, and maps file kinds and serializer choices to each other. GetFileKindFromFileName runs
 * the probes in a fixed order and returns the first match. Each probe reads one of four things:
 * the first text line, the first 255 raw bytes, the HEADER value from the binary serializer, or
 * the FileHeader stream of a structured storage file. It then tests that text with
 * LineContainsWords or with an exact, case-insensitive compare. Read failures become a plain
 * no-match. CreateObjectByBinaryCode turns a numeric record code into a new, default-initialised
 * data object with a null owner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;
using Melnotro.Sch.DataModel.Serialization;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.FileFormats
{
	public static class FileFormatUtils
	{
		/// <summary>
		/// StgIsStorageFile returns 0 (S_OK) only for an OLE structured storage (compound) file;
		/// any other result, including error codes, is treated as not a storage file.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern int StgIsStorageFile([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

		/// <summary>
		/// Reads the HEADER string through the binary serializer. The file matches when that string
		/// contains both Binary and Library and also 1.2 or 2.0. Any exception, such as a file the
		/// serializer cannot parse, gives false.
		/// </summary>
		private static bool IsCylelorBinarySchematicLibraryFileV40(string filePath)
		{
		    try
			{
				using (SchDataSerializerBinary serializer = new SchDataSerializerBinary(filePath, 0))
				{
					string value = string.Empty;
					serializer.Import_String(ref value, "HEADER");
					// A null import result becomes empty, so LineContainsWords always gets a
					// string to search.
					value = (value ?? string.Empty);
					return LineContainsWords(value, new[]
					{
						"Binary",
						"Library"
					}, new[]
					{
						"1.2",
						"2.0"
					});
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Decodes at most the first 255 bytes as ASCII and applies the V4 library word rules, with
		/// Schematic required instead of Library. When FileAccessSafe yields null or the file is
		/// empty, the result is false.
		/// </summary>
		private static bool IsCylelorBinarySchematicFileV40(string fileName)
		{
			string header;
			using (FileStream f = FileHelper.FileAccessSafe(() => new FileStream(fileName, FileMode.Open, FileAccess.Read), true))
			{
				if (f == null)
				{
					return false;
				}
				int byteCount = Math.Min(255, (int)f.Length);
				byte[] buffer = new byte[byteCount];
				// Read may return fewer bytes than requested, so byteCount is refreshed before the
				// empty check.
				byteCount = f.Read(buffer, 0, byteCount);
				if (byteCount == 0)
				{
					return false;
				}
				header = Encoding.ASCII.GetString(buffer);
			}
			return LineContainsWords(header, new[]
			{
				"Binary",
				"Schematic"
			}, new[]
			{
				"1.2",
				"2.0"
			});
		}

		/// <summary>
		/// Shared reader for every structured-storage header. It returns the HEADER string from the
		/// FileHeader stream, along with its MinorVersion. It returns null when the file is not a
		/// storage file or any read throws. minorVersion is set to 0 first, so it has a defined
		/// value on every path.
		/// </summary>
		private static string GetCylelorBinarySchematicFileV50Header(string filePath, out int minorVersion)
		{
			minorVersion = 0;
			try
			{
				// The storage check runs first, so the parameter serializer is opened only on
				// compound files.
				if (StgIsStorageFile(filePath) != 0)
				{
					return null;
				}
				using (SchDataSerializerParam serializer = new SchDataSerializerParam(filePath, 0))
				{
					// The reads follow the stream layout in order: a RECORD instruction byte, then
					// HEADER, then MinorVersion. The byte b is read and not used afterwards.
					serializer.StartStream(string.Empty, "FileHeader");
					byte b = 0;
					serializer.Import_Instruction(ref b, "RECORD");
					string value = string.Empty;
					serializer.Import_String(ref value, "HEADER");
					serializer.Import_LongInt(ref minorVersion, "MinorVersion");
					return value;
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Only the exact header text decides the match; minorVersion is passed through unchanged
		/// from the header read.
		/// </summary>
		private static bool IsCylelorBinarySchematicLibraryFileV50(string fileName, out int minorVersion)
		{
			return string.Equals(GetCylelorBinarySchematicFileV50Header(fileName, out minorVersion), "Cylelor for Windows - Schematic Library Editor Binary File Version 5.0", StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsCylelorBinarySchematicFileV50(string fileName, out int minorVersion)
		{
			return string.Equals(GetCylelorBinarySchematicFileV50Header(fileName, out minorVersion), "Cylelor for Windows - Schematic Capture Binary File Version 5.0", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns the text before the first CR LF within the first 200 characters. It returns
		/// empty if the file can't be opened, is empty, or has no CR LF in that range. Example: a
		/// file starting with Header followed by CR LF gives crIndex 6 and returns Header.
		/// </summary>
		private static string ReadCylelorAsciiSchematicFileHeader(string fileName)
		{
			int charCount = 200;
			char[] buffer = new char[charCount];
			using (StreamReader f = FileHelper.FileAccessSafe(() => File.OpenText(fileName), true))
			{
				charCount = ((f != null) ? f.Read(buffer, 0, charCount) : 0);
			}
			// If there is no CR, IndexOf returns -1, and the result is empty.
			int crIndex = Array.IndexOf<char>(buffer, '\r');
			// A CR in the last position read has no next character to check, and a CR not followed
			// by LF also counts as no line end; both return empty.
			if (crIndex < 0 || crIndex >= charCount - 1 || buffer[crIndex + 1] != '\n')
			{
				return string.Empty;
			}
			return new string(buffer, 0, crIndex);
		}

		/// <summary>
		/// True when every word in all and at least one word in any occur in line, ignoring case. A
		/// null list skips its test, but an empty any list fails because Any returns false.
		/// Example: "Ascii Schematic 2.0" passes all {Ascii, Schematic} and any {1.2, 2.0}, while
		/// "Ascii Schematic 3.0" fails the any test.
		/// </summary>
		private static bool LineContainsWords(string line, IEnumerable<string> all, IEnumerable<string> any)
		{
			return (all == null || all.All((string w) => line.IndexOf(w, StringComparison.OrdinalIgnoreCase) != -1)) && (any == null || any.Any((string w2) => line.IndexOf(w2, StringComparison.OrdinalIgnoreCase) != -1));
		}

		private static bool IsCylelorAsciiSchematicFileV40(string fileName)
		{
			return LineContainsWords(ReadCylelorAsciiSchematicFileHeader(fileName), new[]
			{
				"Ascii",
				"Schematic"
			}, new[]
			{
				"1.2",
				"2.0"
			});
		}

		/// <summary>
		/// Requires Ascii, Schematic and 5.0 all in the first line. MinorVersion is parsed from
		/// that line only on a match. If the value is missing or not numeric, minorVersion stays 0,
		/// because TryParse sets 0 on failure.
		/// </summary>
		private static bool IsCylelorAsciiSchematicFileV50(string fileName, out int minorVersion)
		{
			minorVersion = 0;
			string header = ReadCylelorAsciiSchematicFileHeader(fileName);
			bool isAsciiV50 = LineContainsWords(header, new[]
			{
				"Ascii",
				"Schematic",
				"5.0"
			}, null);
			if (isAsciiV50)
			{
				int.TryParse(ParameterUtils.GetParamValueString(header, "MinorVersion"), out minorVersion);
			}
			return isAsciiV50;
		}

		/// <summary>
		/// Returns the display label for a serializer and version pair. For eV4, eBinary and
		/// eParameterList share the binary v4.0 label, and both ASCII serializers share the ascii
		/// label. For eV5 only eBinary, eASCII1 and eJSON are accepted. Any other serializer throws
		/// ApplicationException, and so does any version other than eV4 or eV5; for example eASCII2
		/// with eV5 throws.
		/// </summary>
		public static string GetDataFormatByParameters(TSerializerType serializerType, TFileFormatVersion version)
		{
			if (version == TFileFormatVersion.eV4)
			{
				switch (serializerType)
				{
				case TSerializerType.eBinary:
				case TSerializerType.eParameterList:
					return "Advanced Schematic binary v4.0 (*.sch)";
				case TSerializerType.eASCII1:
				case TSerializerType.eASCII2:
					return "Advanced Schematic ascii(*.asc)";
				case TSerializerType.eJSON:
					return "Advanced Schematic json(*.json)";
				}
				throw new ApplicationException(string.Format("Serializer type {0} is not supported", serializerType));
			}
			if (version != TFileFormatVersion.eV5)
			{
				throw new ApplicationException(string.Format("File format version {0} is not supported", version));
			}
			switch (serializerType)
			{
			case TSerializerType.eBinary:
				return "Advanced Schematic binary v5.0 (*.sch)";
			case TSerializerType.eASCII1:
				return "Advanced Schematic ascii(*.asc)";
			case TSerializerType.eJSON:
				return "Advanced Schematic json(*.json)";
			}
			throw new ApplicationException(string.Format("Serializer type {0} is not supported", serializerType));
		}

		/// <summary>
		/// SetDefault runs only for a known code. An unknown code returns null without throwing, so
		/// callers must test the result.
		/// </summary>
		public static ISchDataObject CreateObjectByBinaryCode(int code, TUnitSystem unitSystem)
		{
			ISchDataObject schDataObject = CreateObjectByBinaryCodeInternal(code);
			ISchDataObject schDataObject2 = schDataObject;
			if (schDataObject2 != null)
			{
				schDataObject2.SetDefault(unitSystem);
			}
			return schDataObject;
		}

		/// <summary>
		/// Each code yields a new object with a null owner and its object id, and some codes share
		/// a type. Codes 1 and 42 both give a component. Codes 221 to 223 give the same types and
		/// ids as 16, 32 and 33. Code 220 gives a sheet symbol carrying the eDeviceSheetSymbol id.
		/// Unlisted codes, such as 19 or 24, return null.
		/// </summary>
		private static ISchDataObject CreateObjectByBinaryCodeInternal(int code)
		{
			switch (code)
			{
			case 2:
				return new SchDataPin(null, TObjectId.ePin);
			case 3:
				return new SchDataSymbol(null, TObjectId.eSymbol);
			case 4:
				return new SchDataLabel((ISch_BasicContainer)null, TObjectId.eLabel);
			case 5:
				return new SchDataBezier((ISch_BasicContainer)null, TObjectId.eBezier);
			case 6:
				return new SchDataPolyline(null, TObjectId.ePolyline);
			case 7:
				return new SchDataPolygon(null, TObjectId.ePolygon);
			case 8:
				return new SchDataEllipse((ISch_BasicContainer)null, TObjectId.eEllipse);
			case 9:
				return new SchDataPie(null, TObjectId.ePie);
			case 10:
				return new SchDataRoundRectangle((ISch_BasicContainer)null, TObjectId.eRoundRectangle);
			case 11:
				return new SchDataEllipticalArc(null, TObjectId.eEllipticalArc);
			case 12:
				return new SchDataArc((ISch_BasicContainer)null, TObjectId.eArc);
			case 13:
				return new SchDataLine(null, TObjectId.eLine);
			case 14:
				return new SchDataRectangle((ISch_BasicContainer)null, TObjectId.eRectangle);
			case 15:
				return new SchDataSheetSymbol(null, TObjectId.eSheetSymbol);
			case 16:
				return new SchDataSheetEntry((ISch_BasicContainer)null, TObjectId.eSheetEntry);
			case 17:
				return new SchDataPower((ISch_BasicContainer)null, TObjectId.ePower);
			case 18:
				return new SchDataPort((ISch_BasicContainer)null, TObjectId.ePort);
			case 23:
				return new SchDataErrorMarker(null, TObjectId.eErrorMarker);
			case 22:
				return new SchDataNoERC(null, TObjectId.eNoERC);
			case 1:
			case 42:
				return new SchDataComponent((ISch_BasicContainer)null, TObjectId.eComponent);
			case 25:
				return new SchDataNetLabel(null, TObjectId.eNetLabel);
			case 26:
				return new SchDataBus(null, TObjectId.eBus);
			case 27:
				return new SchDataWire(null, TObjectId.eWire);
			case 28:
				return new SchDataTextFrame(null, TObjectId.eTextFrame);
			case 29:
				return new SchDataJunction(null, TObjectId.eJunction);
			case 30:
				return new SchDataImage(null, TObjectId.eImage);
			case 32:
				return new SchDataSheetName(null, TObjectId.eSheetName);
			case 33:
				return new SchDataSheetFileName(null, TObjectId.eSheetFileName);
			case 34:
				return new SchDataDesignator(null, TObjectId.eDesignator);
			case 37:
				return new SchDataBusEntry(null, TObjectId.eBusEntry);
			case 39:
				return new SchDataTemplate(null, TObjectId.eTemplate);
			case 41:
				return new SchDataParameter(null, TObjectId.eParameter);
			case 43:
				return new SchDataParameterSet(null, TObjectId.eParameterSet);
			case 44:
				return new SchDataImplementationList(null, TObjectId.eImplementationList);
			case 45:
				return new SchDataImplementation(null, TObjectId.eImplementation);
			case 46:
				return new SchDataImplementationMap(null, TObjectId.eImplementationMap);
			case 47:
				return new SchDataMapDefiner(null, TObjectId.eMapDefiner);
			case 48:
				return new SchDataParameterList(null, TObjectId.eParameterList);
			case 209:
				return new SchDataNote(null, TObjectId.eNote);
			case 210:
				return new SchDataProbe(null, TObjectId.eProbe);
			case 211:
				return new SchDataCompileMask(null, TObjectId.eCompileMask);
			case 215:
				return new SchDataHarnessConnector(null, TObjectId.eHarnessConnector);
			case 216:
				return new SchDataHarnessEntry(null, TObjectId.eHarnessEntry);
			case 217:
				return new SchDataHarnessConnectorType(null, TObjectId.eHarnessConnectorType);
			case 218:
				return new SchDataSignalHarness(null, TObjectId.eSignalHarness);
			case 220:
				return new SchDataSheetSymbol(null, TObjectId.eDeviceSheetSymbol);
			case 221:
				return new SchDataSheetEntry((ISch_BasicContainer)null, TObjectId.eSheetEntry);
			case 222:
				return new SchDataSheetName(null, TObjectId.eSheetName);
			case 223:
				return new SchDataSheetFileName(null, TObjectId.eSheetFileName);
			
			case 225:
				return new SchDataBlanket(null, TObjectId.eBlanket);
			case 226:
				return new SchDataHyperlink(null, TObjectId.eHyperlink);
			case 240:
				return new SchDataRichTextDocument(null, TObjectId.eRichTextDocument);
			case 241:
				return new SchDataRTFLink(null, TObjectId.eRTFLink);
			case 106:
				return new SchDataHarnessComponent((ISch_BasicContainer) null, TObjectId.eHarnessComponent);
			case 107:
				return new SchDataHarnessWire(null, TObjectId.eHarnessWire);
			case 108:
				return new SchDataSplice((ISch_BasicContainer)null, TObjectId.eSplice);
			case 109:
				return new SchDataHarnessLayoutLabel(null, TObjectId.eHarnessLayoutLabel);
			case 110:
				return new SchDataHarnessLayoutConnectionPoint(null, TObjectId.eHarnessLayoutConnectionPoint);
			case 111:
				return new SchDataHarnessBundle(null, TObjectId.eHarnessBundle);
			case 112:
				return new SchDataHarnessLogicalSignal(null, TObjectId.eHarnessLogicalSignal);
			case 113:
				return new SchDataHarnessPin(null, TObjectId.eHarnessPin);
			}
			return null;
		}

		/// <summary>
		/// The serializer and format version that read a schematic of the given kind; false for a
		/// kind that is no schematic document (unknown or a library).
		/// </summary>
		public static bool GetSerializerTypeAndFileFormatVersionFromFileKind(TFileKind fileKind, out TSerializerType serializerType, out TFileFormatVersion fileFormatVersion)
		{
			switch (fileKind)
			{
			case TFileKind.eCylelorSchematicAsciiV40:
				serializerType = TSerializerType.eASCII1;
				fileFormatVersion = TFileFormatVersion.eV4;
				return true;
			case TFileKind.eCylelorSchematicAsciiV50:
				serializerType = TSerializerType.eASCII1;
				fileFormatVersion = TFileFormatVersion.eV5;
				return true;
			case TFileKind.eCylelorSchematicBinaryV40:
				serializerType = TSerializerType.eBinary;
				fileFormatVersion = TFileFormatVersion.eV4;
				return true;
			case TFileKind.eCylelorSchematicBinaryV50:
				serializerType = TSerializerType.eBinary;
				fileFormatVersion = TFileFormatVersion.eV5;
				return true;
			// Library and unknown kinds still get defined out values, eBinary and cUnknown, so
			// callers must rely on the return value.
			default:
				serializerType = TSerializerType.eBinary;
				fileFormatVersion = TFileFormatVersion.cUnknown;
				return false;
			}
		}

		public static TFileKind GetFileKindFromFileName(string fileName)
		{
			int minorVersion;
			return GetFileKindFromFileName(fileName, out minorVersion);
		}

		/// <summary>
		/// The first matching probe decides the kind, so a file that passes several probes gets the
		/// earliest kind listed. Text-line probes run before storage probes, and the raw-byte
		/// binary V4 probe runs last. Each probe with a minorVersion out overwrites it, so the
		/// final value comes from the last such probe called.
		/// </summary>
		private static TFileKind GetFileKindFromFileName(string fileName, out int minorVersion)
		{
			if (!DXP.Utils.FileExists(fileName))
			{
				minorVersion = 0;
				return TFileKind.eCylelorUnknown;
			}
			if (IsCylelorAsciiSchematicFileV50(fileName, out minorVersion))
			{
				return TFileKind.eCylelorSchematicAsciiV50;
			}
			if (IsCylelorAsciiSchematicFileV40(fileName))
			{
				return TFileKind.eCylelorSchematicAsciiV40;
			}
			if (IsCylelorBinarySchematicFileV50(fileName, out minorVersion))
			{
				return TFileKind.eCylelorSchematicBinaryV50;
			}
			if (IsCylelorBinarySchematicLibraryFileV40(fileName))
			{
				return TFileKind.eCylelorLibraryBinaryV40;
			}
			if (IsCylelorBinarySchematicLibraryFileV50(fileName, out minorVersion))
			{
				return TFileKind.eCylelorLibraryBinaryV50;
			}
			if (IsCylelorBinarySchematicFileV40(fileName))
			{
				return TFileKind.eCylelorSchematicBinaryV40;
			}
			return TFileKind.eCylelorUnknown;
		}

		/// <summary>
		/// The serializer of a harness wiring diagram or layout drawing file, read from its header;
		/// version is the header's minor version. False for a missing file or another header.
		/// </summary>
		public static bool GetHarnessSerializerFromFileName(string fileName, out int version, out TSerializerType serializerType)
		{
			serializerType = TSerializerType.eBinary;
			if (!DXP.Utils.FileExists(fileName))
			{
				version = 0;
				return false;
			}
			// Binary headers are tried first, then ASCII, then JSON. serializerType is set before
			// each group, so on success it names the group that matched.
			if (IsHarnessWiringDiagramBinaryHeaderV1(fileName, out version) || IsHarnessLayoutDrawingBinaryHeaderV1(fileName, out version))
			{
				return true;
			}
			serializerType = TSerializerType.eASCII1;
			if (IsHarnessWiringDiagramAsciiHeaderV1(fileName, out version) || IsHarnessLayoutDrawingAsciiHeaderV1(fileName, out version))
			{
				return true;
			}
			serializerType = TSerializerType.eJSON;
			return IsHarnessWiringDiagramJSONHeaderV1(fileName, out version) || IsHarnessLayoutDrawingJSONHeaderV1(fileName, out version);
		}

		/// <summary>
		/// Uses the same storage-header read as the schematic V5 probes, compared exactly with the
		/// wiring diagram binary header; minorVersion is the header's MinorVersion.
		/// </summary>
		private static bool IsHarnessWiringDiagramBinaryHeaderV1(string fileName, out int minorVersion)
		{
			return string.Equals(GetCylelorBinarySchematicFileV50Header(fileName, out minorVersion), "Melnotro Designer - Harness Wiring Diagram Binary File Version 1.0", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The full header phrase is the only required word, and the any list's 1.0 is inside that
		/// phrase. The test therefore reduces to the phrase appearing anywhere in the first line,
		/// ignoring case. minorVersion is set to 1 whether or not the header matches.
		/// </summary>
		private static bool IsHarnessWiringDiagramAsciiHeaderV1(string fileName, out int minorVersion)
		{
			string value = ReadCylelorAsciiSchematicFileHeader(fileName);
			minorVersion = 1;
			return LineContainsWords(value, new[]
			{
				"Melnotro Designer - Harness Wiring Diagram Ascii File Version 1.0"
			}, new[]
			{
				"1.0"
			});
		}

		private static bool IsHarnessWiringDiagramJSONHeaderV1(string fileName, out int minorVersion)
		{
			minorVersion = 0;
			return false;
		}

		private static bool IsHarnessLayoutDrawingBinaryHeaderV1(string fileName, out int minorVersion)
		{
			return string.Equals(GetCylelorBinarySchematicFileV50Header(fileName, out minorVersion), "Melnotro Designer - Harness Layout Drawing Binary File Version 1.0", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Same rules as the wiring diagram ASCII probe, with the layout drawing phrase;
		/// minorVersion is again 1 on every path.
		/// </summary>
		private static bool IsHarnessLayoutDrawingAsciiHeaderV1(string fileName, out int minorVersion)
		{
			string value = ReadCylelorAsciiSchematicFileHeader(fileName);
			minorVersion = 1;
			return LineContainsWords(value, new[]
			{
				"Melnotro Designer - Harness Layout Drawing Ascii File Version 1.0"
			}, new[]
			{
				"1.0"
			});
		}

		private static bool IsHarnessLayoutDrawingJSONHeaderV1(string fileName, out int minorVersion)
		{
			minorVersion = 0;
			return false;
		}
	}
}
