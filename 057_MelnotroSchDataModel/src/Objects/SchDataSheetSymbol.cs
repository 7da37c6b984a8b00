/*
 * Stores a sheet symbol's identity and library strings, fill and hidden-field flags, symbol type,
 * and two text objects for the sheet name and file name. The constructor creates both text objects
 * with no owner container. SchDataSheetName and SchDataSheetFileName later swap themselves in
 * through the setters and call SetOwnerContainerForFieldObjects. GetFieldObjects yields the base
 * field objects followed by these two texts. CopyFieldsTo copies only the flags, type and strings,
 * not the text objects. SetDefault makes the symbol solid, turns hidden fields off and empties
 * every string.
 */
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects
{
    public class SchDataSheetSymbol : SchDataRectangularEntryContainer, ISchDataSheetSymbol
    {
        /// <summary>
        /// String fields start as empty strings rather than null, so their getters return non-null
        /// values unless a setter stores null.
        /// </summary>
        private string designItemId = string.Empty;

        private bool isSolid;

        private string itemGUID = string.Empty;

        private string revisionGUID = string.Empty;

        /// <summary>
        /// Replaced by SetSheetFileName without touching the old object; the shown caller,
        /// SchDataSheetFileName.UpdateOwner, destroys the old handle before swapping.
        /// </summary>
        private ISchDataSheetFileName sheetFileName;

        private ISchDataSheetName sheetName;

        private bool showHiddenFields;

        private string sourceLibraryName = string.Empty;

        private TSheetSymbolType symbolType;

        private string vaultGUID = string.Empty;

        public SchDataSheetSymbol(ISch_BasicContainer owner, TObjectId objectId) : base(owner, objectId)
        {
            // Both texts start with a null owner container; in the shown code they are linked to
            // this symbol later, through SetOwnerContainerForFieldObjects.
            this.sheetFileName = new SchDataSheetFileName(null, TObjectId.eSheetFileName);
            this.sheetName = new SchDataSheetName(null, TObjectId.eSheetName);
        }

        public string GetDesignItemId()
        {
            return this.designItemId;
        }

        public bool GetIsSolid()
        {
            return this.isSolid;
        }

        public string GetItemGUID()
        {
            return this.itemGUID;
        }

        public string GetRevisionGUID()
        {
            return this.revisionGUID;
        }

        public ISchDataSheetFileName GetSheetFileName()
        {
            return this.sheetFileName;
        }

        public ISchDataSheetName GetSheetName()
        {
            return this.sheetName;
        }

        public bool GetShowHiddenFields()
        {
            return this.showHiddenFields;
        }

        public string GetSourceLibraryName()
        {
            return this.sourceLibraryName;
        }

        public TSheetSymbolType GetSymbolType()
        {
            return this.symbolType;
        }

        public string GetVaultGUID()
        {
            return this.vaultGUID;
        }

        public void SetDesignItemId(string argValue)
        {
            this.designItemId = argValue;
        }

        public void SetIsSolid(bool argValue)
        {
            this.isSolid = argValue;
        }

        public void SetItemGUID(string argValue)
        {
            this.itemGUID = argValue;
        }

        public void SetRevisionGUID(string argValue)
        {
            this.revisionGUID = argValue;
        }

        /// <summary>
        /// Stores the reference only; any cleanup of the previous file-name object is left to the
        /// caller.
        /// </summary>
        public void SetSheetFileName(ISchDataSheetFileName argValue)
        {
            this.sheetFileName = argValue;
        }

        public void SetSheetName(ISchDataSheetName argValue)
        {
            this.sheetName = argValue;
        }

        public void SetShowHiddenFields(bool argValue)
        {
            this.showHiddenFields = argValue;
        }

        public void SetSourceLibraryName(string argValue)
        {
            this.sourceLibraryName = argValue;
        }

        public void SetSymbolType(TSheetSymbolType argValue)
        {
            this.symbolType = argValue;
        }

        public void SetVaultGUID(string argValue)
        {
            this.vaultGUID = argValue;
        }

        /// <summary>
        /// The order is the base field objects, then the sheet name, then the file name; either
        /// text is yielded even if a setter stored null.
        /// </summary>
        public override IEnumerable<ISchDataObject> GetFieldObjects()
        {
            foreach (var schDataObject in base.GetFieldObjects())
            {
                yield return schDataObject;
            }
            yield return this.sheetName;
            yield return this.sheetFileName;
        }

        public override void CopyFieldsTo(ISchDataObject argDataObject)
        {
            base.CopyFieldsTo(argDataObject);
            // A target that is not a sheet symbol keeps the base fields copied above and gets
            // nothing more.
            if (!(argDataObject is ISchDataSheetSymbol sheetSymbol))
            {
                return;
            }

            // The sheet name and file name objects are not copied; the target keeps its own text
            // objects.
            sheetSymbol.SetIsSolid(this.isSolid);
            sheetSymbol.SetShowHiddenFields(this.showHiddenFields);
            sheetSymbol.SetSymbolType(this.symbolType);
            sheetSymbol.SetDesignItemId(this.designItemId);
            sheetSymbol.SetSourceLibraryName(this.sourceLibraryName);
            sheetSymbol.SetVaultGUID(this.vaultGUID);
            sheetSymbol.SetItemGUID(this.itemGUID);
            sheetSymbol.SetRevisionGUID(this.revisionGUID);
        }

        public override void SetDefault(TUnitSystem argUnit)
        {
            base.SetDefault(argUnit);
            // isSolid is the one field that defaults to true; the others return to false, zero or
            // empty.
            this.isSolid = true;
            this.showHiddenFields = false;
            this.symbolType = 0;
            this.designItemId = string.Empty;
            this.sourceLibraryName = string.Empty;
            this.vaultGUID = string.Empty;
            this.itemGUID = string.Empty;
            revisionGUID = string.Empty;
        }
    }
}
