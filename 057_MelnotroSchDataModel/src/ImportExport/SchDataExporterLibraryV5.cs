/*
 * Saves a schematic library through a serializer as a set of named streams. Run normalizes label
 * font IDs, raises a before-export event, and lets the library split its objects into a base list
 * and an additional list. It then collects embedded images, renames duplicate library references,
 * and writes four groups of streams in order: the file header with the main object data, the image
 * storage, the per-component pin extension streams, and the additional streams. Later writers
 * depend on state built by earlier ones: section keys registered while writing the header and pin
 * lists recorded while writing the data. All lists are cleared afterwards, and font IDs are reset
 * when the preference asks for it.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Melnotro.Sch.DataModel.ImageCache;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.ImportExport.Types;
using Melnotro.Sch.DataModel.Serialization.Types;
using Melnotro.Sch.DataModel.Iterator;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.DataModel.Events;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;
using RT_SchDataModel;
using RT_ProductFeatureInterfaces;
using Melnotro.Edp.Interfaces;
using Melnotro.Sch.Base.Utils;

namespace Melnotro.Sch.DataModel.ImportExport
{
	public class SchDataExporterLibraryV5 : SchDataImporterExporterBase
	{
		/// <summary>
		/// Typed access to the base document; every export step reaches the library's object lists,
		/// unique ID and minor version through this property.
		/// </summary>
		private ISchDataLibrary Library
		{
			get
			{
				return base.Document as ISchDataLibrary;
			}
		}

		/// <summary>
		/// The collections are created once per exporter. Run fills them and then empties them in
		/// its finally blocks.
		/// </summary>
		public SchDataExporterLibraryV5(ISchDataLibrary library, string fileName, ISchDataSerializer serializer, IDataModelEventHandler eventHandler) : base(library, fileName, serializer, eventHandler)
		{
			this.baseWarehouse = new SchDataObjectList();
			this.extendedWarehouse = new List<SchDataEmbeddedObject>();
			this.additionalWarehouse = new SchDataObjectList();
			componentSectionKeyList = new SchDataComponentSectionKeyList();
			this.componentPinsList = new List<Tuple<string, List<ISchDataPin>>>();
		}

		/// <summary>
		/// The nested finally blocks fix the cleanup order even when writing throws: the
		/// after-export event fires first, then the lists are emptied, then font IDs are finalized.
		/// </summary>
		public override void Run()
		{
			base.Run();
			
            // This call sits outside the try, so if it throws, FinalizeForSaving is not reached.
            this.InitializeForSaving();
			try
			{
				try
				{
					// The event fires before the lists are built, so the fill step sees any change
					// a handler makes to the library.
					this.UpdateObjectBeforeExport(this.Library);
					try
					{
						// The order matters. Duplicate names must be fixed before the header
						// writes library references and registers section keys. The pin extension
						// pass must follow the base data pass, because that pass records each
						// component's pins.
						this.FillBaseAndAdditionalWarehouses();
						this.FillExtendedWarehouse();
						this.FixBaseWarehouse();
						this.WriteBaseWarehouse();
						this.WriteExtendedWarehouse();
						this.WriteAdditionalWarehouse();
					}
					finally
					{
						this.UpdateObjectAfterExport(this.Library);
					}
				}
				finally
				{
					// Besides emptying the list, this detaches certain parameters from their pins.
					this.ClearBaseWarehouse();
					this.extendedWarehouse.Clear();
					this.additionalWarehouse.Clear();
					this.componentSectionKeyList.ClearAll();
					this.componentPinsList.Clear();
				}
			}
			finally
			{
				this.FinalizeForSaving();
			}
		}

		protected override TFileFormatVersion GetVersion()
		{
			return TFileFormatVersion.eV5;
		}

		/// <summary>
		/// Chooses the header text by serializer type. Type value 0 gets the binary text; any type
		/// other than the three handled throws an ApplicationException naming the type.
		/// </summary>
		private string GetHeader()
		{
			TSerializerType serializerType = this.Serializer.GetSerializerType();
			if (serializerType == 0)
			{
				return "Protel for Windows - Schematic Library Editor Binary File Version 5.0";
			}
			if (serializerType == TSerializerType.eASCII1)
			{
				return "Protel for Windows - Schematic Library Editor Ascii File Version 5.0";
			}
			
            if (serializerType == TSerializerType.eJSON)
			{
				return "Melnotro Designer - Schematic Library Editor Json File Version 5.0";
			}
			string message = string.Format("Serializer type {0} is not supported", this.Serializer.GetSerializerType());
			throw new ApplicationException(message);
		}

		/// <summary>
		/// Visits the library's spatial objects and updates only those that are labels, setting
		/// each one's font ID for the given orientation mode.
		/// </summary>
		private void UpdateAllFontIDs(bool displayAsRotated)
		{
			SchDataIterator schDataIterator = new SchDataIterator(this.Library);
			schDataIterator.SetDepth((TLookupDepth)2);
			schDataIterator.AddObjectIdFilter(SchDataConsts.SpatialObjectSet);
			foreach (ISchDataObject schDataObject in schDataIterator)
			{
				ISchDataLabel schDataLabel;
                if ((schDataLabel = (schDataObject as ISchDataLabel)) != null)
				{
                    schDataLabel.UpdateFontIDFromOrientation(displayAsRotated);
				}
			}
		}

		/// <summary>
		/// Writing always starts from the unrotated font IDs.
		/// </summary>
		private void InitializeForSaving()
		{
			this.UpdateAllFontIDs(false);
		}

		/// <summary>
		/// The rotated font IDs are set again only when the preference is on; otherwise the labels
		/// keep the unrotated IDs set for saving.
		/// </summary>
		private void FinalizeForSaving()
		{
			
            if (SchDataPreferences.Instance.GetDisplayStringsAsRotated())
			{
				this.UpdateAllFontIDs(true);
			}
		}

		/// <summary>
		/// The library decides which of its objects go to the base list and which go to the
		/// additional list.
		/// </summary>
		private void FillBaseAndAdditionalWarehouses()
		{
			this.Library.AddToListForSave(this.baseWarehouse, this.additionalWarehouse);
		}

		/// <summary>
		/// Groups embedded images by file name (null becomes the empty string), then by
		/// orientation, keeping the first image seen for each pair. If that first image for a new
		/// orientation has no data, the whole file-name group is dropped, and a later image with
		/// that name starts a fresh group. For example, A at orientation 0 with data, then A at
		/// orientation 1 without data, removes A. A following A at orientation 2 with data leaves a
		/// group holding only orientation 2.
		/// </summary>
		private void FillExtendedWarehouse()
		{
			TRotationBy90[] rotatedOrientations = new TRotationBy90[]
			{
				(TRotationBy90)1,
				(TRotationBy90)2,
				(TRotationBy90)3
			};
			Dictionary<string, Dictionary<TRotationBy90, ISchDataImage>> imagesByFileName = new Dictionary<string, Dictionary<TRotationBy90, ISchDataImage>>();
			int objectCount = this.baseWarehouse.Count();
			for (int i = 0; i < objectCount; i++)
			{
				ISchDataImage schDataImage;
                if ((schDataImage = (this.baseWarehouse.Get(i) as ISchDataImage)) != null && schDataImage.GetEmbedImage())
				{
					string key = schDataImage.GetFileName() ?? string.Empty;
					TRotationBy90 orientation = schDataImage.GetOrientation();
					Dictionary<TRotationBy90, ISchDataImage> imagesByOrientation;
					if (!imagesByFileName.TryGetValue(key, out imagesByOrientation))
					{
						imagesByOrientation = new Dictionary<TRotationBy90, ISchDataImage>();
						imagesByFileName.Add(key, imagesByOrientation);
					}
					// A group stays in the dictionary only after an image has been added to it, so
					// every remaining group has at least one entry and First below cannot fail.
					if (!imagesByOrientation.ContainsKey(orientation))
					{
                        if (schDataImage.DataExists())
						{
							imagesByOrientation.Add(orientation, schDataImage);
						}
						else
						{
							imagesByFileName.Remove(key);
						}
					}
				}
			}
			// Each file name gets one entry under its plain name, taken from the unrotated image
			// or else from the group's first image. Each rotated orientation present then gets an
			// entry under a combined name. A group holding only orientation 1 therefore writes
			// that image twice: once under the plain name and once under the orientation name.
			using (Dictionary<string, Dictionary<TRotationBy90, ISchDataImage>>.KeyCollection.Enumerator enumerator = imagesByFileName.Keys.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string fileName = enumerator.Current;
					Dictionary<TRotationBy90, ISchDataImage> imagesByOrientation = imagesByFileName[fileName];
					ISchDataImage schDataImage;
					if (imagesByOrientation.TryGetValue((TRotationBy90)0, out schDataImage))
					{
						this.AddImageEmbeddedObjectToList(fileName, schDataImage, this.extendedWarehouse);
					}
					else
					{
                        this.AddImageEmbeddedObjectToList(fileName, imagesByOrientation.Values.First(), this.extendedWarehouse);
					}
					TRotationBy90[] orientations = rotatedOrientations;
					for (int j = 0; j < orientations.Length; j++)
					{
						TRotationBy90 rotation = orientations[j];
						if (imagesByOrientation.TryGetValue(rotation, out schDataImage))
						{
							string name = string.Format("FileName={0}|Orientation={1}", fileName, SchematicUtils.RotationBy90ToString(rotation));
							this.AddImageEmbeddedObjectToList(name, schDataImage, this.extendedWarehouse);
						}
					}
				}
			}
		}

		/// <summary>
		/// Raises event code 10 with the object, the library's unit system and its minor version.
		/// Nothing happens when no handler is set.
		/// </summary>
		private void UpdateObjectAfterExport(ISchDataObject obj)
		{
			if (this.EventHandler == null)
			{
				return;
			}
			SchDataDataObjectImportExportEvent e = new SchDataDataObjectImportExportEvent(obj, SchDataUtils.GetUnitSystem(this.Library), this.Library.GetMinorVersion());
            this.EventHandler.HandleEvent(10, e);
		}

		/// <summary>
		/// Same payload as the after-export event, raised with code 9.
		/// </summary>
		private void UpdateObjectBeforeExport(ISchDataObject obj)
		{
			if (this.EventHandler == null)
			{
				return;
			}
			SchDataDataObjectImportExportEvent e = new SchDataDataObjectImportExportEvent(obj, SchDataUtils.GetUnitSystem(this.Library), this.Library.GetMinorVersion());
            this.EventHandler.HandleEvent(9, e);
		}

		/// <summary>
		/// Builds a named entry whose bytes come from the image cache. The image ID is read through
		/// the concrete SchDataImage type, so the image must be of that type.
		/// </summary>
		private void AddImageEmbeddedObjectToList(string name, ISchDataImage image, List<SchDataEmbeddedObject> list)
		{
			SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
			schDataEmbeddedObject.SetName(name);
			schDataEmbeddedObject.SetData(ImageCache.ImageCache.Instance.GetImageDataForExport((image as SchDataImage).GetImageId()));
			list.Add(schDataEmbeddedObject);
		}

		/// <summary>
		/// Walks the list from the end, so the last component with a given name keeps it and
		/// earlier ones are renamed. Names are compared case-insensitively. Each name is tried with
		/// suffixes _1 to _100, and the first free one is taken; if all 100 are taken, the name
		/// stays unchanged. For example, R, r, R from first to last: the last R is kept, r becomes
		/// r_1, and the first R skips R_1 (it equals r_1 ignoring case) and becomes R_2.
		/// </summary>
		private void FixDuplicatedLibRefs()
		{
			HashSet<string> usedLibReferences = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			for (int i = this.baseWarehouse.Count() - 1; i >= 0; i--)
			{
				ISchDataComponent schDataComponent;
                if ((schDataComponent = (this.baseWarehouse.Get(i) as ISchDataComponent)) != null && !usedLibReferences.Add(schDataComponent.GetLibReference()))
				{
					string libReference = schDataComponent.GetLibReference();
					int suffix = 1;
					int lastSuffix;
					do
					{
						string newLibReference = string.Format("{0}_{1}", libReference, suffix);
                        // New names go into the set too, so later duplicates cannot take them.
                        if (usedLibReferences.Add(newLibReference))
						{
							SchDataExporterLibraryV5.Logger.Info("Changing the duplicated Lib-Reference from \"{0}\" to \"{1}\".", new object[]
							{
								libReference,
                        newLibReference
							});
                        schDataComponent.SetLibReference(newLibReference);
							break;
						}
						lastSuffix = suffix;
						suffix = lastSuffix + 1;
					}
					while (lastSuffix < 100);
				}
			}
		}

		/// <summary>
		/// Writes the root FileHeader stream. Weight is the count of all base objects, not only
		/// components. Components are numbered by their order among components only: for
		/// [component, pin, pin, component], the entries are LibRef0 and LibRef1.
		/// </summary>
		private void WriteBaseWarehouseHeader()
		{
			this.Serializer.StartStream(string.Empty, "FileHeader");
			try
			{
				int objectCount = this.baseWarehouse.Count();
				this.Serializer.Export_Instruction(0, "RECORD");
				this.Serializer.Export_String(this.GetHeader(), "HEADER");
				this.Serializer.Export_LongInt(objectCount, "Weight");
				this.Serializer.Export_LongInt(4, "MinorVersion");
				this.Serializer.Export_String(this.Library.GetUniqueId(), "UniqueID");
				// Writes the library's own properties between the fixed fields and the component
				// table.
				this.FileFormat.ExportToFile(this.Serializer, this.Library);
				int componentCount = 0;
				for (int i = 0; i < objectCount; i++)
				{
					if (this.baseWarehouse.Get(i) is ISchDataComponent)
					{
						componentCount++;
					}
				}
				this.Serializer.Export_LongInt(componentCount, "CompCount");
				int componentIndex = 0;
				for (int j = 0; j < objectCount; j++)
				{
					ISchDataComponent schDataComponent;
                if ((schDataComponent = (this.baseWarehouse.Get(j) as ISchDataComponent)) != null)
					{
						string componentIndexText = componentIndex.ToString();
						this.Serializer.Export_DynamicString(schDataComponent.GetLibReference(), "LibRef" + componentIndexText);
						this.Serializer.Export_String(schDataComponent.GetComponentDescription(), "CompDescr" + componentIndexText);
						this.Serializer.Export_ShortInt(schDataComponent.GetPartCount(), "PartCount" + componentIndexText);
						// The alias count precedes the aliases, so a reader knows how many alias
						// entries follow.
						this.Serializer.Export_ShortInt(schDataComponent.GetAliasList().GetCount(), "AliasCount" + componentIndexText);
						ISchDataAliasList schDataAliasList = schDataComponent.GetAliasList();
						int aliasCount = schDataAliasList.GetCount();
						for (int k = 0; k < aliasCount; k++)
						{
							string alias = schDataAliasList.GetValue(k);
							// Each alias and library reference is registered in the key list here.
							// The data, pin and additional streams later look up their stream keys
							// by these names, so this method must run first.
							this.componentSectionKeyList.AddKey(alias, 31);
							this.Serializer.Export_DynamicString(alias, string.Format("{0}{1}{2}{3}", new object[]
							{
								"Comp",
								componentIndexText,
								"Alias",
								k
							}));
						}
						componentIndex++;
                        this.componentSectionKeyList.AddKey(schDataComponent.GetLibReference(), 31);
					}
				}
			}
			finally
			{
				this.Serializer.EndStream();
			}
		}

		/// <summary>
		/// Writes each container into the current component's Data stream, skipping objects with ID
		/// 33. For each component, one Redirection stream is opened per alias, each holding the
		/// component's library reference, and then the component's Data stream is opened. Progress
		/// advances once per object, including skipped ones, because the update sits in the finally
		/// block.
		/// </summary>
		private void WriteBaseWarehouseData()
		{
			int objectCount = this.baseWarehouse.Count();
			this.InitializeStatus(this.GetStatusCommonString(), objectCount);
			try
			{
				int componentBaseIndex = 0;
				List<ISchDataPin> componentPins = null;
				for (int i = 0; i < objectCount; i++)
				{
					try
					{
						ISchDataContainer schDataContainer;
                if ((schDataContainer = (this.baseWarehouse.Get(i) as ISchDataContainer)) != null && schDataContainer.GetObjectID() != (TObjectId)33)
						{
							int binaryCodeForObject = SchDataUtils.GetBinaryCodeForObject(schDataContainer);
							// Codes above 255 are written as the escape value 254 followed by the
							// full code. Code 300 gives RECORD 254 then RECORDEX 300; code 30
							// gives RECORD 30.
							byte instruction = (binaryCodeForObject > 255) ? (byte)254 : ((byte)binaryCodeForObject);
							ISchDataComponent schDataComponent;
                if ((schDataComponent = (schDataContainer as ISchDataComponent)) != null)
							{
								// Remembers the component's list position so the owner indexes of
								// the objects after it can be made relative to it.
								componentBaseIndex = i;
								this.Serializer.Export_Byte(0, "RECORD");
								string key = this.componentSectionKeyList.GetKey(schDataComponent.GetLibReference());
								ISchDataAliasList schDataAliasList = schDataComponent.GetAliasList();
								int aliasCount = schDataAliasList.GetCount();
								for (int j = 0; j < aliasCount; j++)
								{
									this.Serializer.StartStream(this.componentSectionKeyList.GetKey(schDataAliasList.GetValue(j)), "Redirection");
									this.Serializer.Export_Byte(0, "RECORD");
									this.Serializer.Export_DynamicString(schDataComponent.GetLibReference(), "SectionName");
								}
								this.Serializer.StartStream(key, "Data");
								this.Serializer.Export_Instruction(instruction, "RECORD");
								if (instruction == 254)
								{
									this.Serializer.Export_InstructionEx(binaryCodeForObject, "RECORDEX");
								}
								schDataComponent.ResetOrientation();
								this.FileFormat.ExportToFile(this.Serializer, schDataContainer);
								// A fresh pin list is recorded under the component's library
								// reference. The pin extension pass finds it again by that name.
								componentPins = new List<ISchDataPin>();
								Tuple<string, List<ISchDataPin>> componentPinsEntry = new Tuple<string, List<ISchDataPin>>(schDataComponent.GetLibReference(), componentPins);
								this.componentPinsList.Add(componentPinsEntry);
							}
							else
							{
								if (this.Serializer.GetSerializerType() != TSerializerType.eJSON)
								{
									// Except for JSON, the owner index becomes relative to the
									// latest component. With a component at position 10, a child
									// with owner index 10 is saved as 0.
									schDataContainer.SetOwnerIndexForSave(schDataContainer.GetOwnerIndexForSave() - componentBaseIndex);
								}
								ISchDataPin schDataPin;
                if ((schDataPin = (schDataContainer as ISchDataPin)) != null)
								{
                    // Pins that appear before any component are not recorded, since no pin list
                    // exists yet.
                    componentPins?.Add(schDataPin);
									this.Serializer.Export_Instruction(instruction, "BINARY");
								}
								else
								{
									this.Serializer.Export_Instruction(instruction, "RECORD");
									if (instruction == 254)
									{
										this.Serializer.Export_InstructionEx(binaryCodeForObject, "RECORDEX");
									}
								}
								this.FileFormat.ExportToFile(this.Serializer, schDataContainer);
							}
						}
					}
					finally
					{
                    this.UpdateStatus(1);
					}
				}
				// After the closing record, the SectionKeys stream is saved. By then every library
				// reference and alias has been registered.
				this.Serializer.Export_Instruction(0, "RECORD");
				this.Serializer.EndStream();
				this.componentSectionKeyList.Save(this.Serializer, string.Empty, "SectionKeys");
			}
			finally
			{
                    this.FinalizeStatus();
			}
		}

		/// <summary>
		/// Writes the Storage stream of embedded images. The stream is written even when there are
		/// no images, with Weight 0 and only the opening and closing records.
		/// </summary>
		private void WriteExtendedWarehouseData()
		{
			int count = this.extendedWarehouse.Count;
			this.InitializeStatus(this.GetStatusCommonString(), count);
			try
			{
				this.Serializer.SetBreakLongLines(true);
				this.Serializer.StartStream(string.Empty, "Storage");
				this.Serializer.Export_Instruction(0, "RECORD");
				this.Serializer.Export_String("Icon storage", "HEADER");
				this.Serializer.Export_LongInt(count, "Weight");
				for (int i = 0; i < count; i++)
				{
					try
					{
						SchDataEmbeddedObject schDataEmbeddedObject = this.extendedWarehouse[i];
						this.Serializer.Export_Instruction(208, "BINARY");
                    schDataEmbeddedObject.ExportToFile(this.Serializer);
					}
					finally
					{
                    this.UpdateStatus(1);
					}
				}
				this.Serializer.Export_Instruction(0, "RECORD");
				this.Serializer.EndStream();
			}
			finally
			{
                    this.FinalizeStatus();
			}
		}

		/// <summary>
		/// For each component, finds its recorded pins by exact, case-sensitive library reference
		/// (first match). Each pin passes through every builder, and each builder adds an entry
		/// only when that pin needs one. Entries are named by the pin's position in the component's
		/// pin list, so they can be matched back to pins. Components with no recorded list are
		/// skipped, but they still count toward progress.
		/// </summary>
		private void PrepareAndWritePinsExtendedData()
		{
			int objectCount = this.baseWarehouse.Count();
			this.InitializeStatus(this.GetStatusPinString(), objectCount);
			try
			{
				List<SchDataEmbeddedObject> fractionalPartsData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> longDescriptionData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> miscData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> customTextDisplayData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> wideTextData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> symbolLineWidthData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> packageLengthData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> propagationDelayData = new List<SchDataEmbeddedObject>();
				List<SchDataEmbeddedObject> functionData = new List<SchDataEmbeddedObject>();
				for (int i = 0; i < objectCount; i++)
				{
					try
					{
						ISchDataComponent schDataComponent;
                if ((schDataComponent = (this.baseWarehouse.Get(i) as ISchDataComponent)) != null)
						{
	                            Tuple<string, List<ISchDataPin>> tuple = this.componentPinsList.FirstOrDefault(
	                                (Tuple<string, List<ISchDataPin>> it) =>
	                                    string.Equals(it.Item1, schDataComponent.GetLibReference()));

	                            List<ISchDataPin> componentPins = tuple?.Item2;

							if (componentPins != null)
							{
								// The scratch lists are reused across components, so they must be
								// emptied before each one.
								fractionalPartsData.Clear();
								longDescriptionData.Clear();
								miscData.Clear();
								customTextDisplayData.Clear();
								wideTextData.Clear();
								symbolLineWidthData.Clear();
								packageLengthData.Clear();
								propagationDelayData.Clear();
								functionData.Clear();
								int count = componentPins.Count;
								for (int j = 0; j < count; j++)
								{
									ISchDataPin pin = componentPins[j];
									this.AddPinFractionalPartsData(pin, j, fractionalPartsData);
									this.AddPinLongDescriptionData(pin, j, longDescriptionData);
									this.AddPinMiscDataData(pin, j, miscData);
									this.AddPinCustomTextDisplayData(pin, j, customTextDisplayData);
									this.AddPinWideTextData(pin, j, wideTextData);
									this.AddPinSymbolLineWidthData(pin, j, symbolLineWidthData);
									this.AddPinPackageLengthData(pin, j, packageLengthData);
									this.AddPinPropagationData(pin, j, propagationDelayData);
									this.AddPinFunctionData(pin, j, functionData);
								}
								this.WritePinsExtendedData("PinFrac", schDataComponent, fractionalPartsData);
								this.WritePinsExtendedData("PinDesc", schDataComponent, longDescriptionData);
								this.WritePinsExtendedData("PinMiscData", schDataComponent, miscData);
								this.WritePinsExtendedData("PinTextData", schDataComponent, customTextDisplayData);
								this.WritePinsExtendedData("PinWideText", schDataComponent, wideTextData);
								this.WritePinsExtendedData("PinSymbolLineWidth", schDataComponent, symbolLineWidthData);
								this.WritePinsExtendedData("PinPackageLength", schDataComponent, packageLengthData);
								this.WritePinsExtendedData("PinPropagationDelay", schDataComponent, propagationDelayData);
                            // Function data is always built, but its stream is written only when
                            // the feature is enabled.
                            if (this.IsCustomNamesForMultifunctionalPinsEnabled())
								{
									this.WritePinsExtendedData("PinFunctionData", schDataComponent, functionData);
								}
							}
						}
					}
					finally
					{
                    this.UpdateStatus(1);
					}
				}
			}
			finally
			{
                    this.FinalizeStatus();
			}
		}

		/// <summary>
		/// Adds nothing when X, Y and length all have a zero fractional part. Otherwise it stores
		/// 12 bytes: the three fractional parts as 32-bit integers in BitConverter's machine byte
		/// order.
		/// </summary>
		private void AddPinFractionalPartsData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
			int xFraction;
			int yFraction;
			int lengthFraction;
			if (this.PinFitsOnUnit_DXP2004SP1(pin, out xFraction, out yFraction, out lengthFraction))
			{
				return;
			}
			using (MemoryStream memoryStream = new MemoryStream())
			{
				byte[] bytes = BitConverter.GetBytes(xFraction);
				memoryStream.Write(bytes, 0, bytes.Length);
				byte[] bytes2 = BitConverter.GetBytes(yFraction);
				memoryStream.Write(bytes2, 0, bytes2.Length);
				byte[] bytes3 = BitConverter.GetBytes(lengthFraction);
				memoryStream.Write(bytes3, 0, bytes3.Length);
				SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
				schDataEmbeddedObject.SetData(memoryStream.ToArray());
				schDataEmbeddedObject.SetName(index.ToString());
				list.Add(schDataEmbeddedObject);
			}
		}

		/// <summary>
		/// Only the part beyond the first 254 characters is stored. A 300-character description
		/// gives a 46-character tail. With ASCII encoding, characters outside ASCII become question
		/// marks.
		/// </summary>
		private void AddPinLongDescriptionData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
			string description = pin.GetDescription() ?? string.Empty;
			if (description.Length <= 254)
			{
				return;
			}
			string descriptionTail = description.Substring(254, description.Length - 254);
			SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
			this.WriteStringToDataObject(schDataEmbeddedObject, System.Text.Encoding.ASCII, descriptionTail);
			schDataEmbeddedObject.SetName(index.ToString());
			list.Add(schDataEmbeddedObject);
		}

		/// <summary>
		/// Stores the pair swap ID as a PairSwapID parameter string in UTF-16, with the length
		/// prefix added by WriteStringToDataObject.
		/// </summary>
		private void AddPinMiscDataData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
            if (string.IsNullOrEmpty(pin.GetSwapIdPair()))
			{
				return;
			}
			string parameters = string.Empty;
			StrUtils.SetParameterValue(ref parameters, "PairSwapID", pin.GetSwapIdPair());
			SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
			this.WriteStringToDataObject(schDataEmbeddedObject, System.Text.Encoding.Unicode, parameters);
			schDataEmbeddedObject.SetName(index.ToString());
			list.Add(schDataEmbeddedObject);
		}

		/// <summary>
		/// Skipped when all four modes are 0. Otherwise one text record for the name is written,
		/// followed by one for the designator.
		/// </summary>
		private void AddPinCustomTextDisplayData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
					if ((int)pin.GetNamePositionMode() == 0 && (int)pin.GetNameFontMode() == 0 && (int)pin.GetDesignatorPositionMode() == 0 && (int)pin.GetDesignatorFontMode() == 0)
			{
				return;
			}
			using (MemoryStream memoryStream = new MemoryStream())
			{
				this.WritePinTextDataToStream(memoryStream, pin.GetNamePositionMode(), pin.GetNameCustomPositionMargin(), pin.GetNameCustomRotationRelative(), pin.GetNameCustomRotationAnchor(), pin.GetNameFontMode(), pin.GetNameCustomFontID(), pin.GetNameCustomColor());
				this.WritePinTextDataToStream(memoryStream, pin.GetDesignatorPositionMode(), pin.GetDesignatorCustomPositionMargin(), pin.GetDesignatorCustomRotationRelative(), pin.GetDesignatorCustomRotationAnchor(), pin.GetDesignatorFontMode(), pin.GetDesignatorCustomFontID(), pin.GetDesignatorCustomColor());
				SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
				schDataEmbeddedObject.SetData(memoryStream.ToArray());
				schDataEmbeddedObject.SetName(index.ToString());
				list.Add(schDataEmbeddedObject);
			}
		}

		/// <summary>
		/// Collects only the values NeedToSaveParameter accepts. A short plain name such as VCC is
		/// left out. A 300-character description is stored here in full, and its tail is also
		/// stored in the PinDesc data.
		/// </summary>
		private void AddPinWideTextData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
			string parameters = string.Empty;
			this.TryToSetParameterValue(ref parameters, "Desc", pin.GetDescription());
			this.TryToSetParameterValue(ref parameters, "Name", pin.GetName());
			this.TryToSetParameterValue(ref parameters, "Desig", pin.GetDesignator());
			this.TryToSetParameterValue(ref parameters, "SwapId", pin.GetSwapIdPin());
			this.TryToSetParameterValue(ref parameters, "SwapIDPart", pin.GetSwapIdPartAndPartPin());
			this.TryToSetParameterValue(ref parameters, "DefValue", pin.GetDefaultValue());
			if (string.IsNullOrEmpty(parameters))
			{
				return;
			}
			SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
			this.WriteStringToDataObject(schDataEmbeddedObject, System.Text.Encoding.Unicode, parameters);
			schDataEmbeddedObject.SetName(index.ToString());
			list.Add(schDataEmbeddedObject);
		}

		/// <summary>
		/// A zero width adds nothing; any other width is stored as its integer value in text.
		/// </summary>
		private void AddPinSymbolLineWidthData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
			TSize trsize = pin.GetSymbolLineWidth();
			if ((int)trsize == 0)
			{
				return;
			}
			string parameters = string.Empty;
			StrUtils.SetParameterValue(ref parameters, "SymBol_LineWidth", ((int)trsize).ToString());
			SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
			this.WriteStringToDataObject(schDataEmbeddedObject, System.Text.Encoding.Unicode, parameters);
			schDataEmbeddedObject.SetName(index.ToString());
			list.Add(schDataEmbeddedObject);
		}

		/// <summary>
		/// A zero length adds nothing; any other length is stored as decimal text.
		/// </summary>
		private void AddPinPackageLengthData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
					int pinPackageLength = pin.GetPinPackageLength();
			if (pinPackageLength == 0)
			{
				return;
			}
			string parameters = string.Empty;
			StrUtils.SetParameterValue(ref parameters, "PinPackageLength", pinPackageLength.ToString());
			SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
			this.WriteStringToDataObject(schDataEmbeddedObject, System.Text.Encoding.Unicode, parameters);
			schDataEmbeddedObject.SetName(index.ToString());
			list.Add(schDataEmbeddedObject);
		}

		/// <summary>
		/// Only an exact 0.0 counts as no delay. Any other value is formatted by
		/// StrUtils.DelayToString.
		/// </summary>
		private void AddPinPropagationData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
					double propagationDelay = pin.GetPropagationDelay();
			if (propagationDelay == 0.0)
			{
				return;
			}
			string parameters = string.Empty;
			StrUtils.SetParameterValue(ref parameters, "PinPropagationDelay", StrUtils.DelayToString(propagationDelay));
			SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
			this.WriteStringToDataObject(schDataEmbeddedObject, System.Text.Encoding.Unicode, parameters);
			schDataEmbeddedObject.SetName(index.ToString());
			list.Add(schDataEmbeddedObject);
		}

		/// <summary>
		/// The local function writes into the captured parameters string, so both calls add to one
		/// parameter set. Functions are numbered from 1: two selected functions give
		/// PinSelectedFunctionsCount=2, PinSelectedFunction1 and PinSelectedFunction2. A collection
		/// with no functions adds nothing.
		/// </summary>
		private void AddPinFunctionData(ISchDataPin pin, int index, List<SchDataEmbeddedObject> list)
		{
			string parameters = string.Empty;
			void AddFunctionData(ISchDataPinFunctions pinFunctions, string functionsCountArgument, string functionArgument)
			{
				int functionCount = pinFunctions.GetFunctionCount();
				if (functionCount > 0)
				{
					StrUtils.SetParameterValue(ref parameters, functionsCountArgument, functionCount.ToString());
					for (int i = 1; i <= functionCount; i++)
					{
						string function = pinFunctions.GetFunction(i);
						StrUtils.SetParameterValue(ref parameters, functionArgument + i.ToString(), function);
					}
				}
			}

			ISchDataPinFunctions selectedFunctions = pin.GetSelectedFunctions();
			ISchDataPinFunctions definedFunctions = pin.GetDefinedFunctions();
			AddFunctionData(selectedFunctions, "PinSelectedFunctionsCount", "PinSelectedFunction");
			AddFunctionData(definedFunctions, "PinDefinedFunctionsCount", "PinDefinedFunction");
			if (!string.IsNullOrEmpty(parameters))
			{
				SchDataEmbeddedObject schDataEmbeddedObject = new SchDataEmbeddedObject();
				this.WriteStringToDataObject(schDataEmbeddedObject, System.Text.Encoding.Unicode, parameters);
				schDataEmbeddedObject.SetName(index.ToString());
				list.Add(schDataEmbeddedObject);
			}
		}

		/// <summary>
		/// Writes one stream of the given kind under the component's section key, laid out like the
		/// image storage: header, weight, binary entries and a closing record. An empty list writes
		/// no stream.
		/// </summary>
		private void WritePinsExtendedData(string streamName, ISchDataComponent component, List<SchDataEmbeddedObject> list)
		{
			if (!list.Any<SchDataEmbeddedObject>())
			{
				return;
			}
			string key = this.componentSectionKeyList.GetKey(component.GetLibReference());
			this.Serializer.StartStream(key, streamName);
			this.Serializer.Export_Instruction(0, "RECORD");
			this.Serializer.Export_String(streamName, "HEADER");
			this.Serializer.Export_LongInt(list.Count, "Weight");
			foreach (SchDataEmbeddedObject schDataEmbeddedObject in list)
			{
				this.Serializer.Export_Instruction(208, "BINARY");
                    schDataEmbeddedObject.ExportToFile(this.Serializer);
			}
			this.Serializer.Export_Instruction(0, "RECORD");
			this.Serializer.EndStream();
		}

		/// <summary>
		/// The root LibAdditional stream holds only the header text and the number of additional
		/// objects.
		/// </summary>
		private void WriteAdditionalWarehouseHeader()
		{
			this.Serializer.StartStream(string.Empty, "LibAdditional");
			try
			{
				this.Serializer.Export_Instruction(0, "RECORD");
				this.Serializer.Export_String(this.GetHeader(), "HEADER");
				this.Serializer.Export_LongInt(this.additionalWarehouse.Count(), "Weight");
			}
			finally
			{
				this.Serializer.EndStream();
			}
		}

		/// <summary>
		/// Walks the base list to visit components in order. For each component it consumes
		/// consecutive additional objects while they belong to that component, stopping at the
		/// first one that does not. The additional list must therefore be grouped by component, in
		/// base-list order. Every component gets an Additional stream, even an empty one holding
		/// only the closing record. Non-container items use up an index and a progress step but are
		/// not written.
		/// </summary>
		private void WriteAdditionalWarehouseData()
		{
			int additionalCount = this.additionalWarehouse.Count();
			this.InitializeStatus(this.GetStatusCommonString(), additionalCount);
			try
			{
				int additionalIndex = 0;
				int baseCount = this.baseWarehouse.Count();
				for (int i = 0; i < baseCount; i++)
				{
					ISchDataComponent schDataComponent;
                if ((schDataComponent = (this.baseWarehouse.Get(i) as ISchDataComponent)) != null)
					{
						int baseIndex = i;
						int componentAdditionalIndex = additionalIndex;
						string key = this.componentSectionKeyList.GetKey(schDataComponent.GetLibReference());
						this.Serializer.StartStream(key, "Additional");
						try
						{
							while (additionalIndex < additionalCount)
							{
								ISchDataContainer schDataContainer;
                if ((schDataContainer = (this.additionalWarehouse.Get(additionalIndex) as ISchDataContainer)) != null)
								{
									bool notInComponent = !this.ObjectInComponent(schDataContainer, schDataComponent);
								if (notInComponent)
									{
										break;
									}
                    // Owner indexes become relative either to where this component's additional
                    // objects begin or to the component's base position. With the component at
                    // base position 5 and its run starting at 12, an owner index of 7 in the base
                    // list becomes 2, and an owner index of 13 in the additional list becomes 1.
                    // This is applied for every serializer type.
                    if (schDataContainer.GetOwnerIndexForSaveAdditionalList())
									{
										schDataContainer.SetOwnerIndexForSave(schDataContainer.GetOwnerIndexForSave() - componentAdditionalIndex);
									}
									else
									{
										schDataContainer.SetOwnerIndexForSave(schDataContainer.GetOwnerIndexForSave() - baseIndex);
									}
									int binaryCodeForObject = SchDataUtils.GetBinaryCodeForObject(schDataContainer);
									byte instruction = (binaryCodeForObject > 255) ? (byte)254 : ((byte)binaryCodeForObject);
									this.Serializer.Export_Instruction(instruction, "RECORD");
									if (instruction == 254)
									{
										this.Serializer.Export_InstructionEx(binaryCodeForObject, "RECORDEX");
									}
									this.FileFormat.ExportToFile(this.Serializer, schDataContainer);
								}
								additionalIndex++;
                    this.UpdateStatus(1);
							}
						}
						finally
						{
							this.Serializer.Export_Instruction(0, "RECORD");
							this.Serializer.EndStream();
						}
					}
				}
			}
			finally
			{
                    this.FinalizeStatus();
			}
		}

		/// <summary>
		/// The only fix applied to the base list before writing.
		/// </summary>
		private void FixBaseWarehouse()
		{
			this.FixDuplicatedLibRefs();
		}

		private void WriteBaseWarehouse()
		{
			this.WriteBaseWarehouseHeader();
			this.WriteBaseWarehouseData();
		}

		private void WriteExtendedWarehouse()
		{
			this.WriteExtendedWarehouseData();
			this.PrepareAndWritePinsExtendedData();
		}

		/// <summary>
		/// With no additional objects, neither the LibAdditional stream nor any Additional stream
		/// is written.
		/// </summary>
		private void WriteAdditionalWarehouse()
		{
			if (this.additionalWarehouse.Count() == 0)
			{
				return;
			}
			this.WriteAdditionalWarehouseHeader();
			this.WriteAdditionalWarehouseData();
		}

		/// <summary>
		/// Climbs the owner chain and returns true when any ancestor is this exact component
		/// instance. The object itself does not count, and an object with no owner gives false.
		/// </summary>
		private bool ObjectInComponent(ISchDataObject obj, ISchDataComponent component)
		{
			ISchDataObject schDataObject = component;
			while (obj.GetOwnerContainer() != null)
			{
				if (obj.GetOwnerContainer() == schDataObject)
				{
					return true;
				}
				obj = obj.GetOwnerContainer();
			}
			return false;
		}

		/// <summary>
		/// Before emptying the list, detaches parameters named HiddenNetName or PinUniqueId
		/// (ignoring case) from the pins that own them. Parameters with those names owned by
		/// anything else are left in place. Only pins change, not the list, so indexes stay valid
		/// during the loop.
		/// </summary>
		private void ClearBaseWarehouse()
		{
			int objectCount = this.baseWarehouse.Count();
			for (int i = 0; i < objectCount; i++)
			{
				ISchDataParameter schDataParameter;
                if ((schDataParameter = (this.baseWarehouse.Get(i) as ISchDataParameter)) != null && (string.Equals(schDataParameter.GetName(), "HiddenNetName", StringComparison.OrdinalIgnoreCase) || string.Equals(schDataParameter.GetName(), "PinUniqueId", StringComparison.OrdinalIgnoreCase)))
				{
					ISchDataPin schDataPin;
                if ((schDataPin = (schDataParameter.GetOwnerContainer() as ISchDataPin)) != null)
					{
						schDataPin.Remove(schDataParameter);
					}
				}
			}
			this.baseWarehouse.Clear();
		}

		/// <summary>
		/// Splits X, Y and pin length into whole and fractional parts and returns each fractional
		/// part through the out parameters. All three are always computed. The result is true only
		/// when all three fractional parts are zero.
		/// </summary>
		private bool PinFitsOnUnit_DXP2004SP1(ISchDataPin pin, out int locationX, out int locationY, out int length)
		{
			bool fitsOnUnit = true;
			int fractionalPart;
			int wholePart;
                SchDataUtils.GetWholeAndFractionalPart_DXP2004SP2_To_DXP2004SP1(pin.GetLocation().X, out wholePart, out fractionalPart);
			locationX = fractionalPart;
			if (fitsOnUnit && locationX != 0)
			{
				fitsOnUnit = false;
			}
                SchDataUtils.GetWholeAndFractionalPart_DXP2004SP2_To_DXP2004SP1(pin.GetLocation().Y, out wholePart, out fractionalPart);
			locationY = fractionalPart;
			if (fitsOnUnit && locationY != 0)
			{
				fitsOnUnit = false;
			}
			SchDataUtils.GetWholeAndFractionalPart_DXP2004SP2_To_DXP2004SP1(pin.GetPinLength(), out wholePart, out fractionalPart);
			length = fractionalPart;
			if (fitsOnUnit && length != 0)
			{
				fitsOnUnit = false;
			}
			return fitsOnUnit;
		}

		/// <summary>
		/// Writes a 4-byte count of encoded bytes, not characters, followed by the bytes. "AB" in
		/// UTF-16 gives a prefix of 4 and 8 bytes in total.
		/// </summary>
		private void WriteStringToDataObject(SchDataEmbeddedObject dataObject, Encoding encoding, string value)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				byte[] bytes = encoding.GetBytes(value);
				byte[] bytes2 = BitConverter.GetBytes(bytes.Length);
				memoryStream.Write(bytes2, 0, bytes2.Length);
				memoryStream.Write(bytes, 0, bytes.Length);
				dataObject.SetData(memoryStream.ToArray());
			}
		}

		/// <summary>
		/// The flag byte uses bit 0 for custom position, bit 1 for anchor value 1, and bits 2 and 3
		/// for the relative rotation; bits 1 to 3 are set only with custom position. Bit 4 marks a
		/// custom font. Then come a 4-byte margin if the position is custom, and a 2-byte
		/// translated font ID plus a 4-byte color if the font is custom. Custom position with
		/// anchor 1, rotation 3 and the default font gives flag 15 followed by the margin: 5 bytes.
		/// </summary>
		private void WritePinTextDataToStream(Stream stream, TPinItemMode positionMode, int customMargin, TRotationBy90 customRotationRelative, TPinTextRotationAnchor customRotationAnchor, TPinItemMode fontMode, int customFontID, uint customColor)
		{
			byte flagByte = 0;
			if (positionMode == (TPinItemMode)1)
			{
				flagByte |= 1;
				if (customRotationAnchor == (TPinTextRotationAnchor)1)
				{
					flagByte |= 2;
				}
				flagByte |= (byte)(((byte)customRotationRelative << 2) & 12);
			}
			if (fontMode == (TPinItemMode)1)
			{
				flagByte |= 16;
			}
			stream.WriteByte(flagByte);
			if (positionMode == (TPinItemMode)1)
			{
				byte[] bytes = BitConverter.GetBytes(customMargin);
				stream.Write(bytes, 0, bytes.Length);
			}
			if (fontMode == (TPinItemMode)1)
			{
				// A font ID above the font manager's count is replaced with 1 before translation.
				int id = (customFontID > SchDataFontManager.Instance.GetFontCount()) ? 1 : customFontID;
				byte[] bytes2 = BitConverter.GetBytes((short)SchDataFontManager.Instance.GetFontIDOutTranslator(id));
				stream.Write(bytes2, 0, bytes2.Length);
				byte[] bytes3 = BitConverter.GetBytes(customColor);
				stream.Write(bytes3, 0, bytes3.Length);
			}
		}

		/// <summary>
		/// Only non-empty values of 254 or more characters, or values holding non-ANSI symbols,
		/// need the wide-text copy.
		/// </summary>
		private bool NeedToSaveParameter(string value)
		{
			return !string.IsNullOrEmpty(value) && (value.Length >= 254 || StrUtils.HasNonAnsiSymbols(value));
		}

		private void TryToSetParameterValue(ref string parameters, string name, string value)
		{
			if (this.NeedToSaveParameter(value))
			{
				StrUtils.SetParameterValue(ref parameters, name, value);
			}
		}

		private string GetStatusCommonString()
		{
			return "Saving " + Path.GetFileName(this.FileName) + " (Version 5.0)";
		}

		private string GetStatusPinString()
		{
			return "Updating Pin Data " + Path.GetFileName(this.FileName) + " (Version 5.0)";
		}

		/// <summary>
		/// Resolves the feature flag from the IoC container on first use and caches it for the
		/// exporter's lifetime.
		/// </summary>
		private bool IsCustomNamesForMultifunctionalPinsEnabled()
		{
			if (this.pinFunctionFeatureEnabled == null)
			{
				this.pinFunctionFeatureEnabled = new bool?(IoCProvider.Resolve<ISchematicFeatures>().CustomNamesForMultifunctionalPins());
			}
			return this.pinFunctionFeatureEnabled.Value;
		}

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Filled by the library; written as the main data and also scanned to find components for
		/// every per-component stream.
		/// </summary>
		private readonly ISchDataObjectList baseWarehouse;

		/// <summary>
		/// Image entries built before writing and emptied when Run ends.
		/// </summary>
		private readonly List<SchDataEmbeddedObject> extendedWarehouse;

		/// <summary>
		/// Objects written per component into the Additional streams. They must follow the base
		/// list's component order.
		/// </summary>
		private readonly ISchDataObjectList additionalWarehouse;

		/// <summary>
		/// Maps library references and aliases to stream keys. It is filled by the header writer,
		/// read by the data, pin and additional writers, and saved as SectionKeys.
		/// </summary>
		private readonly SchDataComponentSectionKeyList componentSectionKeyList;

		/// <summary>
		/// Pairs each component's library reference with the pins written after it. Built during
		/// the base data pass and read by the pin extension pass.
		/// </summary>
		private readonly List<Tuple<string, List<ISchDataPin>>> componentPinsList;

		/// <summary>
		/// Null until the feature is first queried.
		/// </summary>
		private bool? pinFunctionFeatureEnabled;
	}
}
