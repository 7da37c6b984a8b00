using System.Collections.Generic;
using System.IO;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Preferences;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.EngineObjects
{
    /// <summary>
    /// Hierarchical sheet symbol: a rectangle with sheet entries on its sides that stands for a
    /// child sheet. Its designator (sheet name) and file name are field objects; the symbol type,
    /// solid fill and library and vault identification live on the SchDataSheetSymbol.
    /// </summary>
    public class SchSheetSymbol : SchRectangularEntryContainer, ISch_SheetSymbol, ISchSheetSymbol
    {
        private SchSheetName sheetName;
        private SchSheetFileName sheetFileName;
        private TBusTextStyle busTextStyle;

        public new SchDataSheetSymbol DataObject => GetDataObject() as SchDataSheetSymbol;

        protected SchSheetSymbol(SchDataSheetSymbol dataObject)
            : base(dataObject)
        {
        }

        public static SchSheetSymbol Create(SchDataSheetSymbol dataObject)
        {
            var schSheetSymbol = new SchSheetSymbol(dataObject);
            schSheetSymbol.Init();
            return schSheetSymbol;
        }

        protected override SchBasicContainer CreateInstance(object dataObject)
        {
            return Create(dataObject as SchDataSheetSymbol);
        }

        /// <summary>
        /// A symbol read from a file wraps the name and file name its data object holds; a new
        /// one makes new ones, hands their data to its data object and lets them take their
        /// default text and place beside it.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            if (CreatedByDataObject)
            {
                sheetName = SchSheetName.Create(DataObject.GetSheetName() as SchDataSheetName);
                sheetFileName = SchSheetFileName.Create(DataObject.GetSheetFileName() as SchDataSheetFileName);
                SetOwnerContainerForFieldObjects();
            }
            else
            {
                sheetName = SchSheetName.Create(null);
                sheetFileName = SchSheetFileName.Create(null);
                DataObject.SetSheetName(sheetName.DataObject as SchDataSheetName);
                DataObject.SetSheetFileName(sheetFileName.DataObject as SchDataSheetFileName);
                SetOwnerContainerForFieldObjects();
                TUnitSystem unit = SchDataPreferences.Instance.GetDefaultUnitSystem();
                sheetName.SetState_Default(unit, isNewObject: true, byDataObject: false);
                sheetFileName.SetState_Default(unit, isNewObject: true, byDataObject: false);
            }
        }

        /// <summary>
        /// The width that holds the widest left and the widest right entry, each name with its
        /// entry symbol, and one grid step between them: the document's snap grid, or the
        /// default entry grid without a document.
        /// </summary>
        public int CalculateWidthToFit(ISchDocument document)
        {
            var stringSizeCalculator = IoCProvider.Resolve<IStringSizeCalculator>();
            int left = 0;
            int right = 0;
            foreach (SchBasicEntry entry in GetEntries())
            {
                Basic.TCoordRect bounds = stringSizeCalculator.GetStringBounds(entry.GetState_Location(), entry.GetState_DisplayString(), entry.GetState_TextFontID());
                int width = bounds.Right - bounds.Left + entry.GetState_SymbolWidth();
                if (entry.GetState_Side() == TLeftRightSide.eLeft)
                {
                    left = System.Math.Max(left, width);
                }
                else if (entry.GetState_Side() == TLeftRightSide.eRight)
                {
                    right = System.Math.Max(right, width);
                }
            }

            return left + right + (document?.GetState_SnapGridSize() ?? Consts.cDefaultSheetEntryGridSize[SchDataPreferences.Instance.GetDefaultUnitSystem()]);
        }

        public override TObjectId GetState_ObjectId()
        {
            return TObjectId.eSheetSymbol;
        }

        protected override bool SetFromParameters(Dictionary<string, string> parameters)
        {
            // Non-short-circuit | so every key present is applied.
            return base.SetFromParameters(parameters)
                   | ParameterUtils.Process(parameters, "IsSolid", SetState_IsSolid, GetState_IsSolid)
                   | ParameterUtils.Process(parameters, "ShowHiddenFields", SetState_ShowHiddenFields, GetState_ShowHiddenFields)
                   | ParameterUtils.Process(parameters, "SymbolType", delegate(int v) { SetState_SymbolType((TSheetSymbolType)v); })
                   | ParameterUtils.Process(parameters, "DesignItemId", SetState_DesignItemId)
                   | ParameterUtils.Process(parameters, "SourceLibraryName", SetState_SourceLibraryName);
        }

        #region -- Field objects

        public override void GetFieldObjects(ICollection<SchBasicContainer> fieldObjects)
        {
            base.GetFieldObjects(fieldObjects);
            if (sheetName != null)
            {
                fieldObjects.Add(sheetName);
            }
            if (sheetFileName != null)
            {
                fieldObjects.Add(sheetFileName);
            }
        }

        /// <summary>
        /// Makes this symbol the container of its name and file name, which are not among its
        /// children.
        /// </summary>
        public void SetOwnerContainerForFieldObjects()
        {
            DataObject.SetOwnerContainerForFieldObjects();
        }

        public SchSheetName GetState_SheetName()
        {
            return sheetName;
        }

        public SchSheetFileName GetState_SheetFileName()
        {
            return sheetFileName;
        }

        ISheetName ISchSheetSymbol.GetState_SheetName()
        {
            return sheetName;
        }

        ISheetFileName ISchSheetSymbol.GetState_SheetFileName()
        {
            return sheetFileName;
        }

        public ISch_SheetName GetState_SchSheetName()
        {
            return sheetName;
        }

        public ISch_SheetFileName GetState_SchSheetFileName()
        {
            return sheetFileName;
        }

        /// <summary>
        /// The child sheet's file name; a relative one is taken from the folder of the document
        /// holding the symbol.
        /// </summary>
        public string GetState_SchSheetFullPath()
        {
            string fileName = sheetFileName?.GetState_Text() ?? string.Empty;
            if (fileName.Length == 0 || Path.IsPathRooted(fileName))
            {
                return fileName;
            }

            string documentName = GetOwnerDocumentExt()?.GetState_DocumentName() ?? string.Empty;
            string folder = Path.GetDirectoryName(documentName);
            return string.IsNullOrEmpty(folder) ? fileName : Path.Combine(folder, fileName);
        }

        public override string GetState_IdentifierString()
        {
            return sheetName?.GetState_Text() ?? string.Empty;
        }

        #endregion

        #region -- Getters and setters

        public bool GetState_IsSolid()
        {
            return DataObject.GetIsSolid();
        }

        public void SetState_IsSolid(bool value)
        {
            DataObject.SetIsSolid(value);
        }

        public bool GetState_ShowHiddenFields()
        {
            return DataObject.GetShowHiddenFields();
        }

        public void SetState_ShowHiddenFields(bool value)
        {
            DataObject.SetShowHiddenFields(value);
        }

        public TBusTextStyle GetState_BusTextStyle() => busTextStyle;

        public void SetState_BusTextStyle(TBusTextStyle value) => busTextStyle = value;

        public TSheetSymbolType GetState_SymbolType()
        {
            return DataObject.GetSymbolType();
        }

        public void SetState_SymbolType(TSheetSymbolType value)
        {
            DataObject.SetSymbolType(value);
        }

        /// <summary>
        /// A symbol named "Repeat(designator,begin,end)" stands for several channels of its sheet.
        /// </summary>
        public bool IsMultichannel()
        {
            return SheetSymbolUtils.IsRepeatName(GetState_SheetName().GetState_Text());
        }

        public string GetState_DesignItemId()
        {
            return DataObject.GetDesignItemId();
        }

        public void SetState_DesignItemId(string value)
        {
            DataObject.SetDesignItemId(value ?? string.Empty);
        }

        public string GetState_SourceLibraryName()
        {
            return DataObject.GetSourceLibraryName();
        }

        public void SetState_SourceLibraryName(string value)
        {
            DataObject.SetSourceLibraryName(value ?? string.Empty);
        }

        public string GetState_VaultGUID()
        {
            return DataObject.GetVaultGUID();
        }

        public void SetState_VaultGUID(string value)
        {
            DataObject.SetVaultGUID(value ?? string.Empty);
        }

        public string GetState_ItemGUID()
        {
            return DataObject.GetItemGUID();
        }

        public void SetState_ItemGUID(string value)
        {
            DataObject.SetItemGUID(value ?? string.Empty);
        }

        public string GetState_RevisionGUID()
        {
            return DataObject.GetRevisionGUID();
        }

        public void SetState_RevisionGUID(string value)
        {
            DataObject.SetRevisionGUID(value ?? string.Empty);
        }

        #endregion
    }
}
